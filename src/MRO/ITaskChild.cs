namespace CYVIVEX.MRO
{

    /// <summary>
    /// Anything owned by a task owner, reached through a named link.
    /// </summary>
    public interface ITaskChild : IJob
    {
        /// <returns>The task object instance (parent) which is related/ownes this child.</returns>
        ITaskOwner TaskOwner();

        /// <returns>The name of the connection relationship which connects this task child with the taskowner.</returns>
        string GetTaskOwnerLinkName();        
    } 
}
