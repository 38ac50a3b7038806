using System.Collections.Generic;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Interface for tasks owners.
    /// </summary>
    public interface ITaskOwner : ITaskItem
    {
        /// <returns>The child objects/elements which blong to this instance. Empty is child objects/items are given.</returns>
        IEnumerable<ITaskChild> TaskChildren();

        /// <summary>
        /// Organisational status, held apart from the technical status.
        /// </summary>
        double ORGA_STATUS { get; set; }
    }
}
