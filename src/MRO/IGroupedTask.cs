using System.Collections.Generic;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface for task which are tasks which are grouped, i.e. concatenations.
    /// </summary>
    public interface IGroupedTask : ITask
    {
        /// <summary>
        /// Returns task which have the same parent/TaskOwner
        /// </summary>
        IEnumerable<IGroupedTask> Siblings();

        /// <summary>
        /// True for tasks, which are not necessary to reach goal of group. 
        /// The goal of the group is considered reached, if the count of leaf concatenation tasks and their siblings is greater or
        /// equal than then GROUP_LIMIT (see below) and furhter all concatenation leaves and siblings rated with NOT_NECESSARY are finished.
        /// </summary>
        bool NOT_NECESSARY { get; set; }

        /// <summary>
        /// The least count concatenation tasks and siblings with which the group goal is considered reached.
        /// </summary>
        int GROUP_LIMIT { get; set; }
    } 
}
