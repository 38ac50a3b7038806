namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface into which all IO checks must implement.
    /// </summary>
	public interface ICheckTask : ITask
	{
        /// <summary>
        /// Gets the value of the IOCheck task, i.e., wether the IOCheck was successful or not.
        /// Returns true if the IOcheck completed successfully, false otherwise.
        /// </summary>
		bool VALUE { get; }
	} 
}
