namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface that generated content types of the MRO task classification implement.
    /// </summary>
    public interface ITask : ITaskItem
    {
    }
}
