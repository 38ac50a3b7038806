/*
 * Base manager for tasks, where a task is done once its value property carries a validation
 * timestamp. Progress is binary, 100 or 0. SetValueToNA stamps the timestamp, ReOpenTask clears
 * it, and N/A means a validated value of null. The value property is found by name through
 * GetValuePropertyName. That name, plus WEIGHT and TECH_STATUS, is guarded against edits while
 * IsLocked holds.
 */
namespace CYVIVEX.MRO
{
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    public class MROTaskManager : MROManager
    {

        /// <summary>
        /// Progress values are percentages.
        /// </summary>
        protected const double PCT_FINISHED = 100;
        protected const double PCT_NOT_STARTED = 0;

        #region public methods

        public override bool IsLocked(IJob job, System.DateTime? timeStamp = null)
        {
            // Non-task jobs, null included, throw; tasks are never locked at this level.
            if (job is ITask == false)
            {
                throw new System.ArgumentNullException("Task must not be null!");
            }

            return false;
        }

        #endregion public methods

        #region public virtual methods

        public override double GetProgress(IJob job)
        {
            if (job is ITask == false)
            {
                throw new System.ArgumentNullException("Task must not be null!");
            }

            return ValuePropertyIsValidated(job as ITask) ? PCT_FINISHED : PCT_NOT_STARTED;
        }

        public virtual bool ValueIsNA(ITask task)
        {
            BaseProperty property;
            // N/A needs both a validation timestamp and a null value, so an unvalidated empty
            // value is merely unset.
            return task == null? false : (ValuePropertyIsValidated(task) && TryGetValueProperty(task, out property) && property.IsNull());
        }

        /// <summary>
        /// If the task is already N/A, only the timestamp is renewed when one is given. Otherwise
        /// the value is written as null and validated with vts or the current time. Returns false
        /// only when there is no task or value property.
        /// </summary>
        public virtual bool SetValueToNA(ITask task, System.DateTime? vts)
        {
            BaseProperty property;
            if (task != null && TryGetValueProperty(task, out property))
            {
                // With no vts, an already N/A value is rewritten as null and stamped with the
                // current time.
                if (this.ValueIsNA(task) && vts != null)
                {
                    property.SetValidationTimestamp(vts, null);
                    return true;
                }
                else
                {
                    property.SetValue(null);
                    var timestamp = vts != null ? vts.Value : System.DateTime.Now;
                    property.SetValidationTimestamp(timestamp, null);
                    return true;
                }
            }
            return false;
        }

        public virtual bool IsFinished(ITask task)
        {
            return task == null ? false : ValuePropertyIsValidated(task);
        }

        public virtual void ReOpenTask(ITask task)
        {
            BaseProperty property;
            if (task != null && TryGetValueProperty(task, out property))
            {
                // Without the timestamp, IsFinished, ValueIsNA and the base progress all report
                // the task as not done.
                property.SetValidationTimestamp(null);
            }
        }

        protected virtual bool ValuePropertyIsValidated(ITask task)
        {
            BaseProperty property;
            if (task != null && TryGetValueProperty(task, out property))
            {
                // Only the presence of a timestamp matters, not its time or the property's value.
                return property.ValidationTimeStamp != null;
            }
            return false;
        }

        protected virtual bool TryGetValueProperty(ITask task, out BaseProperty property)
        {
            property = null;
            return task != null && task.TryGetProperty(GetValuePropertyName(task), out property);
        }

        public override void OnPropertyValueValidating(IJob task, BaseProperty property, object value, object oldValue, object originalValue, ref bool cancel)
        {
            if (task is ITask == false)
            {
                throw new System.ArgumentNullException("Task must not be null!");
            }

            List<string> lockedProperties = new List<string>(LOCKED_PROPERTY_NAMES);
            lockedProperties.Add(GetValuePropertyName(task as ITask));

            if (property != null && lockedProperties.Contains(property.Name))
            {
                // cancel is overwritten with the lock result, so with this class's IsLocked it
                // becomes false even if it was set earlier.
                cancel = IsLocked(task, property.ValidationTimeStamp);
            }
        }

        #endregion public virtual methods

        /// <summary>
        /// Declared after use, but still initialized when the instance is constructed, before any
        /// method runs.
        /// </summary>
        private string[] LOCKED_PROPERTY_NAMES = new string[]
        {
            NameUtility.WEIGHT,
            NameUtility.TECH_STATUS
        };

    }
}
