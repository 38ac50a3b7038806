/*
 * Adds started, finished and planned start and finish timestamps to a task child.
 */
using System;

namespace CYVIVEX.MRO
{
    public interface IProjectInformation : ITaskChild
    {
        DateTime STARTED { get; set; }

        DateTime FINISHED { get; set; }

        DateTime PLANNED_START { get; set; }

        DateTime PLANNED_FINISH { get; set; }
    }
}
