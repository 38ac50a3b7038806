/*
 * Computes progress for check tasks whose value property holds a boolean: a checked or N/A task
 * counts as fully done and anything else as not started. Being finished additionally requires the
 * value to be validated.
 */
namespace CYVIVEX.MRO
{
    using CYVIVEX.Content;

    public class MROCheckTaskManager : MROTaskManager
    {
        public override double GetProgress(IJob job)
        {
            if (job is ITask == false)
            {
                throw new System.ArgumentNullException("Task must not be null!");
            }

            if (job is ContentClass)
            {
                if (this.ValueIsNA(job as ITask))
                {
                    return PCT_FINISHED;
                }
                else if (this.TaskIsChecked(job))
                {
                    return PCT_FINISHED;
                }
                else
                {
                    return PCT_NOT_STARTED;
                }
            }

            return base.GetProgress(job);
        }

        private bool TaskIsChecked(IJob job)
        {
            if (job is ContentClass)
            {
                ContentClass contentClass = job as ContentClass;
                bool value;
                // The value is read as a bool; a missing or unreadable value counts as unchecked.
                if (contentClass.TryGetValue(GetValuePropertyName(job as ITask), out value))
                {
                    return value;
                }
            }

            return false;
        }

        public override bool IsFinished(ITask task)
        {
            // A checked box with no validation timestamp is at 100 percent but not finished.
            return ValuePropertyIsValidated(task) && GetProgress(task) >= PCT_FINISHED;
        }
    }
}
