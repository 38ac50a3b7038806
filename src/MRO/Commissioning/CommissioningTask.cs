/*
 * Represents a commissioning task, with a lookup for its meta class and a boolean NOTAPPLICABLE
 * property kept in the generic property store.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO.Commissioning
{
    public class CommissioningTask : Task
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // A null environment yields null rather than an exception.
            return environment?.CYVIVEXDataFactory().MetaClass(GuidUtility.COMMISSIONING_TASK_UID);
        }

        public virtual bool NOTAPPLICABLE
        {
            get
            {
                if (TryGetPropertyValue<bool>(NameUtility.NOTAPPLICABLE, out bool value))
                    return value;
                throw new System.NotImplementedException(NameUtility.NOTAPPLICABLE);
            }
            set
            {
                TrySetPropertyValue(NameUtility.NOTAPPLICABLE, value);
            }
        }
    }
}
