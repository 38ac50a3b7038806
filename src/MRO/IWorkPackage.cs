namespace CYVIVEX.MRO
{
    /// <summary>
    /// Task owner that keeps its own organisational status.
    /// </summary>
    public interface IWorkPackage : ITaskOwner
    {
    }
}
