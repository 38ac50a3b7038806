/*
 * A work package task owner whose system meta class is looked up by GUID, returning null when
 * there is no environment.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO
{
    public class WorkPackage : TaskOwner, IWorkPackage
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.CYVIVEXDataFactory().MetaClass(GuidUtility.WORKPACKAGE_UID);
            return null;
        }
    }
}
