/*
 * Lists technical task states, each carrying attribute keys for its name and its description.
 */
using CYVIVEX.MRO.Reflection;

namespace CYVIVEX.MRO 
{
    public enum TaskState
    {
        [StateName("TECHNICAL_STATUS_UNDEFINED")]
        [StateDescription("TECHNICAL_DESCRIPTION_STATUS_UNDEFINED")]
        Undefined = -1,
        /// <summary>
        /// Locked has the value 0, but its name and description keys use "uncheck" rather than the
        /// member name.
        /// </summary>
        [StateName("TECHNICAL_STATUS_uncheck")]
        [StateDescription("TECHNICAL_DESCRIPTION_STATUS_uncheck")]        
        Locked = 0,
        [StateName("TECHNICAL_STATUS_active")]
        [StateDescription("TECHNICAL_DESCRIPTION_STATUS_active")]
        Open = 1,
        [StateName("TECHNICAL_STATUS_finished")]
        [StateDescription("TECHNICAL_DESCRIPTION_STATUS_finished")]
        Finished = 2,
        [StateName("TECHNICAL_STATUS_NOT_NECESSARY")]
        [StateDescription("TECHNICAL_DESCRIPTION_STATUS_NOT_NECESSARY")]
        NotNecessary = 3
    }
}
