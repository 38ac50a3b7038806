namespace CYVIVEX.MRO
{
    /// <summary>
    /// Non-specific support/trait interface for configurable tasks (and task children)
    /// </summary>
    public interface IConfigurableTaskChild : ITaskChild
    {
        /// <summary>
        /// Reports whether data relevant to configuration status changed.
        /// </summary>
        bool RelevantDataChanged();
    }
}
