/*
 * An MRO task that acts as a job and a task child, whose progress MROManager computes and whose
 * display text prefers its description.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO
{
    public class Task : Job, IProjectInformation, ITaskChild
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.CYVIVEXDataFactory().MetaClass(GuidUtility.TASK_UID);
            return null;
        }

        /// <summary>
        /// Computed on every read, and any value assigned is discarded.
        /// </summary>
        public override double PROGRESS
        {
            get
            {
                return MROManager.Instance(this).GetProgress(this);
            }
            set
            {
            }
        }

        public override int NumberOfDisplayStrings()
        {
            return 1;
        }

        /// <summary>
        /// Only index 0 is handled here: it returns Description if that is non-empty, otherwise
        /// Name. When both are empty, or for any other index, the base result is returned.
        /// </summary>
        public override string DisplayStringItem(int priorityIndex)
        {
            if (priorityIndex == 0)
            {
                string displayString = this.Description;
                if (string.IsNullOrEmpty(displayString))
                {
                    displayString = this.Name;
                }
                if (!string.IsNullOrEmpty(displayString))
                    return displayString;
            }
            return base.DisplayStringItem(priorityIndex);
        }
    }
}
