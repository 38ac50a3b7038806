namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface into which all new Configuration Tasks should implement
    /// </summary>
	public interface IConfigurableTask : ITask
	{
        /// <summary>
        /// Returns the neame of the value propety on which the logic for interpretation of a item as a configuration task and for configuration status propagation depends
        /// </summary>
		string GetValuePropertyName();
    } 
}
