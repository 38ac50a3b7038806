namespace CYVIVEX.MRO
{
    using CYVIVEX.Kernel;

    public class MROWorkpackageManager : MROManager
    {
        private const double ORGA_STATE_OPEN = 0;

        /// <summary>
        /// Locks only when the package is past open, a timestamp is given, and the ORGA_STATUS
        /// validation is older than it. A missing timestamp on either side means not locked.
        /// </summary>
        public override bool IsLocked(IJob job, System.DateTime? timeStamp)
        {
            // Wenn ein Arbeitspaket geöffnet ist und die TimeStamp gültig ist, sollten die ausstehenden Updates des TaskOwners vom Server abgewiesen werden
            if (job is IWorkPackage == false)
            {
                throw new System.ArgumentNullException("Workpackage must not be null!");
            }

            if ((job as IWorkPackage).ORGA_STATUS > ORGA_STATE_OPEN && timeStamp != null)
            {
                BaseProperty orgaStatus = null;
                if (job.TryGetProperty(NameUtility.ORGA_STATUS, out orgaStatus))
                {
                    if (orgaStatus.ValidationTimeStamp != null && orgaStatus.ValidationTimeStamp < timeStamp)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
