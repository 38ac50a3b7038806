/*
 * Lists selective task states with name and description keys; the numbers skip 1, so Finished and
 * NotNecessary share TaskState's values 2 and 3.
 */
using CYVIVEX.MRO.Reflection;

namespace CYVIVEX.MRO
{
    public enum SelectiveTaskState
    {
        [StateName("SELECTIVE_TASK_OPEN")]
        [StateDescription("SELECTIVE_TASK_DESC_OPEN")]
        Open = 0,
        [StateName("SELECTIVE_TASK_FINISHED")]
        [StateDescription("SELECTIVE_TASK_DESC_FINISHED")]
        Finished = 2,
        [StateName("SELECTIVE_TASK_NOT_NECESSARY")]
        [StateDescription("SELECTIVE_TASK_DESC_NOT_NECESSARY")]
        NotNecessary = 3
    }
}
