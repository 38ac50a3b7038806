namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface for tasks, i.e., a job has an progress/a state and holds some extra weight.
    /// </summary>
    public interface ITaskItem : ITaskChild
    {
        /// <summary>
        /// The weight of this task, i.e., partly impact on overall progress of this task owner.
        /// </summary>
        double WEIGHT { get; set; }

        /// <summary>
        /// Technical status of the task; compare ORGA_STATUS on owners.
        /// </summary>
        double TECH_STATUS { get; set; }

        /// <summary>
        /// Progress of this task, weighted by WEIGHT in the owner's overall progress.
        /// </summary>
        double PROGRESS { get; set; }
    }
}
