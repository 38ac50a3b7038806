/*
 * Computes progress for proximity check tasks as all-or-nothing: a task counts as finished when it
 * is marked not applicable or when its recorded presence exceeds a minimum, and as not started
 * otherwise. Presence is the time between the approached and veered timestamps read from the
 * task's content. The minimum comes from the task's MINIMUM_PRESENCE value, in seconds. Tasks that
 * are not content objects fall back to the check task manager's progress.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.MRO.Utilities;

namespace CYVIVEX.MRO
{
    public class ProximityTaskManager : MROCheckTaskManager
    {
        public const string MIN_PRESENCE_PROPERTY_NAME = "MINIMUM_PRESENCE";

        /// <summary>
        /// Anything that is not an ITask, null included, raises ArgumentNullException before any
        /// other check.
        /// </summary>
        public override double GetProgress(IJob job)
        {
            if ((job is ITask) == false)
            {
                throw new ArgumentNullException("Task must not be null!");
            }

            if (job is ContentClass)
            {
                if (this.ValueIsNA(job as ITask))
                {
                    return PCT_FINISHED;
                }
                else
                {
                    TimeSpan presence;
                    if (this.TryGetPresence(job as ITask, out presence))
                    {
                        // The comparison on seconds is strict: approached at 10:00:00 and veered
                        // at 10:00:45 with a minimum of 30 counts as finished, but with a minimum
                        // of 45 it does not.
                        if (presence.TotalSeconds > GetMinPresence(job as ITask))
                        {
                            return PCT_FINISHED;
                        }
                    }

                    return PCT_NOT_STARTED;
                }
            }

            return base.GetProgress(job);
        }

        public virtual int GetMinPresence(ITask proximityTask)
        {
            if ((proximityTask is ContentClass) == false)
            {
                throw new ArgumentNullException("Task must not be null!");
            }

            int minPresence;
            if ((proximityTask as ContentClass).TryGetValue(MIN_PRESENCE_PROPERTY_NAME, out minPresence))
            {
                return minPresence;
            }
            // Without a stored minimum the limit is 0 seconds, so any positive presence finishes
            // the task.
            return 0;
        }

        public virtual bool TryGetPresence(ITask proximityTask, out TimeSpan presence)
        {
            presence = new TimeSpan();

            if ((proximityTask is ContentClass) == false)
            {
                throw new ArgumentNullException("Task must not be null!");
            }

            DateTime approachedValue;
            DateTime veeredValue;
            var content = proximityTask as ContentClass;
            if (content.TryGetValue<DateTime>(ProximityMonitoringClassification.APPROACHED_PROPERTY_NAME, out approachedValue))
            {
                if (content.TryGetValue<DateTime>(ProximityMonitoringClassification.VEERED_PROPERTY_NAME, out veeredValue))
                {
                    // The approached time must be later than DateTime's default and the veered
                    // time strictly later than the approached time; otherwise presence stays zero.
                    if (approachedValue > default(DateTime))
                    {
                        if (veeredValue > approachedValue)
                        {
                            presence = (veeredValue - approachedValue);
                        }
                    }
                }
            }

            // True only when a positive span was computed; a false result leaves presence at zero.
            return presence != default(TimeSpan);
        }
    }
}
