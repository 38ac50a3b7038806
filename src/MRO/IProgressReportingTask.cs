namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface which (semantically) indicates, that a task returns the completeness of a task.
    /// </summary>
	public interface IProgressReportingTask : ITask
	{
        /// <summary>
        /// Gets the report value, i.e., a value between 0.0 and 1.0
        /// </summary>
        double VALUE { get; }
    } 
}
