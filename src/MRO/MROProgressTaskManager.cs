/*
 * Reads the progress of progress-reporting tasks directly from their value property as a double
 * and treats N/A as 100. A task counts as finished only when it is validated and at 100 or more.
 */
namespace CYVIVEX.MRO
{
    using CYVIVEX.Content;

    public class MROProgressTaskManager : MROTaskManager
    {
        public override double GetProgress(IJob job)
        {
            if (job is ITask == false)
            {
                throw new System.ArgumentNullException("Task must not be null!");
            }

            if (job is ContentClass)
            {
                if (ValueIsNA(job as ITask))
                {
                    return PCT_FINISHED;
                }

                ContentClass contentClass = job as ContentClass;
                double value;
                // The stored number is returned without a limit; a validated value of 60 gives
                // progress 60, so IsFinished is false.
                if (contentClass.TryGetValue(GetValuePropertyName(job as ITask), out value))
                {
                    return value;
                }
            }

            return base.GetProgress(job);
        }

        public override bool IsFinished(ITask task)
        {
            return ValuePropertyIsValidated(task) && GetProgress(task) >= PCT_FINISHED;
        }
    }
}
