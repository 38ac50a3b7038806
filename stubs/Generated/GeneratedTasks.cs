// Stand-in for the content types that the kernel generates for MRO classifications (see README.md):
// each derives from the plug-in's runtime class of its meta class and implements the interface that its
// classification names, with the member bodies a customer would write.
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace Generated
{
    internal static class Links
    {
        /// <summary>
        /// The objects whose UIDs the named property holds.
        /// </summary>
        public static IEnumerable<T> Resolve<T>(BaseClass item, string linkName)
        {
            item.TryGetValue(linkName, out Guid[] uids);
            return (uids ?? new Guid[0]).Select(uid => item.Environment.CYVIVEXDataFactory().ContentObject(uid)).OfType<T>().ToList();
        }
    }

    public class PlainTask : Task, ITask
    {
    }

    public class CheckTask : Task, ICheckTask
    {
        public bool VALUE => TryGetPropertyValue("VALUE", out bool value) && value;
    }

    public class ConfigurableTask : Task, IConfigurableTask
    {
        public string GetValuePropertyName()
        {
            return "MEASURED";
        }
    }

    public class OptionalTask : Task, IOptional
    {
    }

    public class AlternativeOwnersTask : Task, IHasAlternativeTaskOwners
    {
        public IEnumerable<ITaskOwner> AlternativeTaskOwners()
        {
            return Links.Resolve<ITaskOwner>(this, "ALTERNATIVE_TASK_OWNERS");
        }
    }

    public class GroupedTask : CheckTask, IGroupedTask
    {
        public IEnumerable<IGroupedTask> Siblings()
        {
            ITaskOwner owner = TaskOwner();
            return owner == null ? Enumerable.Empty<IGroupedTask>() : owner.TaskChildren().OfType<IGroupedTask>().Where(t => t.UID != UID);
        }

        public bool NOT_NECESSARY
        {
            get { TryGetPropertyValue("NOT_NECESSARY", out bool value); return value; }
            set { TrySetPropertyValue("NOT_NECESSARY", value); }
        }

        public int GROUP_LIMIT
        {
            get { TryGetPropertyValue("GROUP_LIMIT", out int value); return value; }
            set { TrySetPropertyValue("GROUP_LIMIT", value); }
        }
    }

    public class ConcatenatedTask : Task, IConcatenatedTask
    {
        public IEnumerable<IConcatenatedTask> Predecessors()
        {
            return Links.Resolve<IConcatenatedTask>(this, "PREDECESSORS");
        }

        public IEnumerable<IConcatenatedTask> Successors()
        {
            return ReferencedByObjects(Task.SystemMetaClass(Environment), new[] { "PREDECESSORS" }).OfType<IConcatenatedTask>().ToList();
        }

        public int STATE
        {
            get { TryGetPropertyValue("STATE", out int value); return value; }
            set { TrySetPropertyValue("STATE", value); }
        }
    }
}
