/*
 * Rolls up task owner values from their children. Recalculate keeps only active children and
 * writes weight, progress, tech status and, except on work packages, organisational status back
 * onto the owner. Only children that are task items enter the sums. Each item's weight and
 * progress come from the manager chosen for it: the grouped task manager for grouped tasks and
 * MROManager.Instance otherwise. A single shared instance is created on first request.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.MRO
{
    public class TaskManager : JobHierarchyManager<ITaskOwner>
    {
        private static TaskManager m_instance;
        private TaskManager()
        {

        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards; the
        /// constructor is private, so this is the only way to obtain it.
        /// </summary>
        public static TaskManager GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TaskManager();
            }
            return m_instance;
        }

        /// <summary>
        /// A null owner or child list leaves the owner untouched.
        /// </summary>
        protected override void Recalculate(ITaskOwner owner, IEnumerable<ITaskChild> children)
        {
            if (owner != null && children != null)
            {
                var activeChildren = new List<ITaskChild>();
                foreach (ITaskChild c in children)
                {
                    if (ObjectIsActive(c))
                    {
                        activeChildren.Add(c);
                    }
                }
                owner.WEIGHT = this.CalculateWeight(activeChildren);
                owner.PROGRESS = this.CalculateProgress(activeChildren);
                owner.TECH_STATUS = this.CalculateTechStatus(activeChildren);
                // Work packages keep their current organisational status; other owners get it
                // recalculated.
                if (!(owner is IWorkPackage))
                {
                    owner.ORGA_STATUS = this.CalculateOrgaStatus(activeChildren);
                }
            }
        }

        /// <summary>
        /// Sum of item weights, so an owner's weight grows with each active task item below it.
        /// </summary>
        private double CalculateWeight(IEnumerable<ITaskChild> children)
        {
            if (children != null)
            {
                double weight = 0.0;
                foreach (ITaskItem item in children.OfType<ITaskItem>())
                {
                    MROManager mroManager = item is IGroupedTask ? GroupedTaskManager.Instance() : MROManager.Instance(item);
                    weight += mroManager.GetWeight(item);
                }

                return weight;
            }
            return 0.0;
        }

        /// <summary>
        /// Weight-averaged progress: weights 2 and 1 with progress 50 and 100 give (100 + 100) / 3,
        /// about 66.7.
        /// </summary>
        private double CalculateProgress(IEnumerable<ITaskChild> children)
        {
            if (children != null)
            {
                double progress = 0.0;
                double totalWeight = 0.0;

                foreach (ITaskItem item in children.OfType<ITaskItem>())
                {
                    MROManager mroManager = item is IGroupedTask ? GroupedTaskManager.Instance() : MROManager.Instance(item);
                    double itemWeight = mroManager.GetWeight(item);
                    double itemProgress = mroManager.GetProgress(item);
                    progress += itemWeight * itemProgress;
                    totalWeight += itemWeight;
                }

                if (totalWeight != 0.0) //Vermeidung von Division by zero
                {
                    return progress / totalWeight;
                }
            }
            return 0.0;
        }

        /// <summary>
        /// A plain sum of the children's tech status values, not an average.
        /// </summary>
        private double CalculateTechStatus(IEnumerable<ITaskChild> children)
        {
            if (children != null)
            {
                double techStatus = 0.0;
                foreach (ITaskItem item in children.OfType<ITaskItem>())
                {
                    techStatus += item.TECH_STATUS;
                }

                return techStatus;
            }
            return 0.0;
        }

        /// <summary>
        /// Percentage of child task owners whose organisational status is exactly 100; with three
        /// owners, two of them at 100, the result is about 66.7. Children that are not task owners
        /// are ignored.
        /// </summary>
        private double CalculateOrgaStatus(IEnumerable<ITaskChild> children)
        {
            if (children != null)
            {
                double count = 0.0;
                double numberOfChildTaskOwners = 0.0;
                foreach (ITaskItem item in children.OfType<ITaskItem>())
                {
                    if (item is ITaskOwner)
                    {
                        numberOfChildTaskOwners++;
                        if (((ITaskOwner)item).ORGA_STATUS == 100.0)
                        {
                            count++;
                        }
                    }
                }

                // With no child task owners, the result is 0.
                if(numberOfChildTaskOwners > 0.0)
                {
                    return (count / numberOfChildTaskOwners) * 100.0;
                }
            }
            return 0.0;
        }
    }
}
