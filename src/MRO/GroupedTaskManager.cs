/*
 * Computes progress and weight for tasks in a group where only GROUP_LIMIT of the members need to
 * be done, and keeps the members' limit and NOT_NECESSARY flags consistent when one member is
 * saved. GetSiblings supplies the other members of a task's group, deduplicated by UID, and every
 * calculation and sync step works on that list. Each member's own progress and weight come from
 * the manager that MROManager.Instance picks for it, and that is never this class, so the grouped
 * sums do not recurse. Sibling changes are queued as unsaved children of the task being processed
 * so they are stored together with it.
 */
namespace CYVIVEX.MRO
{
    using System.Collections.Generic;
    using System.Linq;
    using CYVIVEX.Kernel;

    public class GroupedTaskManager : MROTaskManager
    {

        #region Singleton pattern

        /// <summary>
        /// Created lazily by Instance and shared by every caller; the constructor is public, so
        /// other instances can exist alongside it.
        /// </summary>
        private static GroupedTaskManager m_instance = null;

        public GroupedTaskManager()
        {
        }

        public static GroupedTaskManager Instance()
        {
            if (m_instance == null)
            {
                m_instance = new GroupedTaskManager();
            }

            return m_instance;
        }
        #endregion

        public override double GetProgress(IJob item)
        {
            IGroupedTask task = item as IGroupedTask;
            if (task != null)
            {
                return CalculateGroupedProgress(task);
            }
            else
            {
                return base.GetProgress(item);
            }
        }

        public override double GetWeight(ITaskItem item)
        {
            IGroupedTask task = item as IGroupedTask;
            if (task != null)
            {
                return CalculateGroupedWeight(task);
            }
            else
            {
                return base.GetWeight(item);
            }
        }

        /// <summary>
        /// The two checks are independent and can both run in one save. A changed GROUP_LIMIT is
        /// validated and copied to all siblings; a changed VALUE recalculates NOT_NECESSARY for the
        /// task and its siblings. A null task does nothing.
        /// </summary>
        public virtual void OnPrepareForSave(IGroupedTask task, ObjectUpdatedEventArgs e)
        {
            if (task != null)
            {
                if (e.ChangedProperties.Contains(Classification.MROGroupedTaskClassification.GROUP_LIMIT_PROPERTY_NAME))
                {
                    // An out-of-range limit is replaced by 0 before it is copied, so siblings
                    // never receive it.
                    if (!ValidLimit(task))
                    {
                        task.GROUP_LIMIT = 0;
                    }
                    SyncLimitWithSiblings(task);
                }

                if (e.ChangedProperties.Contains(NameUtility.VALUE))
                {
                    // The list is fetched once and handed on, so the finished count and the flag
                    // updates see the same members.
                    List<IGroupedTask> siblings = GetSiblings(task);
                    CalcStateAndSyncWithSiblings(task, siblings);
                }
            }
        }

        /// <summary>
        /// Updates the state of every item and its siblings as a save with a changed VALUE does, and
        /// returns the unsaved items, so they can be saved in one pass.
        /// </summary>
        public static CYVIVEXClassList<BaseClass> PostProcessTasks(List<IGroupedTask> items)
        {
            CYVIVEXClassList<BaseClass> classList = new CYVIVEXClassList<BaseClass>();

            if (items != null && items.Count > 0)
            {
                foreach (IGroupedTask item in items)
                {
                    // Each item gets a freshly fetched sibling list. Changed siblings are queued
                    // on the item itself, while the returned list holds only the items passed in.
                    Instance().CalcStateAndSyncWithSiblings(item, Instance().GetSiblings(item));

                    BaseClass itemAsBaseClass = item as BaseClass;
                    if (itemAsBaseClass != null && !itemAsBaseClass.IsSaved())
                    {
                        classList.Add(itemAsBaseClass);
                    }
                }
            }

            return classList;
        }

        /// <summary>
        /// A limit is valid only when the task has at least one sibling and 0 &lt;= GROUP_LIMIT
        /// &lt;= sibling count, where the task itself is not counted. With two siblings, limits 0,
        /// 1 and 2 pass and 3 fails. A task with no siblings never has a valid limit, so its limit
        /// is reset to 0.
        /// </summary>
        bool ValidLimit(IGroupedTask task)
        {
            return task == null ? false :
                ((GetSiblings(task).Count() == 0) ? false :
                ((task.GROUP_LIMIT >= 0) && ((task.GROUP_LIMIT > GetSiblings(task).Count()) ? false : true)));
        }

        /// <summary>
        /// The task's own UID is seeded into the seen list, so the task is excluded and a sibling
        /// returned twice is kept once. If Siblings() throws, an empty list comes back and callers
        /// treat the task as ungrouped.
        /// </summary>
        public List<IGroupedTask> GetSiblings(IGroupedTask task)
        {
            List<IGroupedTask> siblingList = new List<IGroupedTask>();
            if (task != null)
            {
                List<System.Guid> listOfProcessedSiblings = new List<System.Guid>();
                listOfProcessedSiblings.Add(task.UID);

                IEnumerable<IGroupedTask> siblings = null;
                try
                {
                    siblings = task.Siblings();
                }
                catch // Doppelzuweisungen oder andere Einschraenkungen verhindern das Evaluieren der Siblings
                {
                    return siblingList;
                }

                if (siblings != null)
                {
                    foreach (IGroupedTask sibling in siblings)
                    {
                        if (!listOfProcessedSiblings.Contains(sibling.UID))
                        {
                            listOfProcessedSiblings.Add(sibling.UID);
                            siblingList.Add(sibling);
                        }
                    }
                }
            }



            return siblingList;
        }

        /// <summary>
        /// Every sibling takes the task's limit, and those not yet saved are attached to the task's
        /// unsaved children.
        /// </summary>
        void SyncLimitWithSiblings(IGroupedTask task)
        {
            if (task != null)
            {
                foreach (IGroupedTask sibling in GetSiblings(task))
                {
                    sibling.GROUP_LIMIT = task.GROUP_LIMIT;
                    AddToUnsavedItemsIfNotSaved(task, sibling);
                }
            }
        }

        void AddToUnsavedItemsIfNotSaved(IGroupedTask parent, IGroupedTask child)
        {
            if (parent != null && child != null)
            {
                BaseClass childAsBaseClass = child as BaseClass;
                if (childAsBaseClass != null && !childAsBaseClass.IsSaved())
                {
                    parent.AddToUnsavedChildren(childAsBaseClass);
                }
            }
        }

        /// <summary>
        /// Sums the weight of the task and all siblings, where a zero weight on an ITask counts as
        /// 1. It divides by the member count to get the mean and scales that by GROUP_LIMIT.
        /// setSize returns the member count including the task. Example: weights 1, 1 and 4 with
        /// GROUP_LIMIT 2 give 6 / 3 * 2 = 4.
        /// </summary>
        double CalculateAverageWeight(IGroupedTask task, out int setSize)
        {
            if (task == null)
            {
                throw new System.ArgumentNullException("Task must not be nulL!");
            }

            setSize = 1;
            double totalWeight = MROManager.Instance(task).GetWeight(task);

            foreach (IGroupedTask sibling in GetSiblings(task))
            {
                totalWeight += MROManager.Instance(sibling).GetWeight(sibling);
                setSize++;
            }

            return (totalWeight / (setSize)) * task.GROUP_LIMIT;
        }

        public double CalculateGroupedWeight(IGroupedTask task)
        {
            // setSize is at least 1, so the scaled group weight is always split equally per
            // member; continuing the example, 4 / 3 ≈ 1.33 each.
            double totalWeight = CalculateAverageWeight(task, out int setSize);

            //Problem: Die Siblings muessen nicht unbedingt geladen sein bzw, dieser Schritt muesste vorher durchgefuehrt werden
            //         da ansonsten - obwohl ich jetzt einen TEil der Gruppe aendere - alle gerufenen MRO-Klassen, dass gesamt Ergebnis
            //         berechnen muessen (nur zu Performance).
            // gruppenzugeh. Tasks einzeln betrachten - d.H. wird nicht mehr geprueft, ob theoretische Grenze ueberschritten wird...
            if (setSize > 0)
            {
                totalWeight = totalWeight / setSize; // letztendlich muss man hier den Gesamtgewicht auf den einzelnen Task umrechnen, da das Gewicht bei der Task-Generierung manipuliert wird..
            }

            return totalWeight;
        }

        public double CalculateGroupedProgress(IGroupedTask task)
        {
            if (task == null)
            {
                throw new System.ArgumentNullException("Task must not be nulL!");
            }

            // A limit of 0 or below yields 0 instead of dividing by it.
            if (task.GROUP_LIMIT > 0)
            {
                MROTaskManager taskManager = MROManager.Instance(task) as MROTaskManager;
                if (taskManager != null)
                {
                    double valueSum = taskManager.GetProgress(task);

                    foreach (IGroupedTask neighbour in GetSiblings(task))
                    {
                        MROTaskManager neighbourManager = MROManager.Instance(neighbour) as MROTaskManager;
                        if (neighbourManager != null)
                        {
                            valueSum += neighbourManager.GetProgress(neighbour);
                        }
                    }

                    // Member progress is summed and divided by the number of members that must be
                    // done, then capped at 100. With GROUP_LIMIT 2, members at 100, 50 and 0 give
                    // 150 / 2 = 75. Members at 100, 100 and 0 reach the cap.
                    return System.Math.Min(valueSum / task.GROUP_LIMIT, 100);
                }
            }

            return 0;
        }

        /// <summary>
        /// A finished task is always marked necessary and may mark the others unnecessary. An
        /// unfinished task may restore the others or mark itself unnecessary. Nothing happens when
        /// the task's manager is not an MROTaskManager.
        /// </summary>
        void CalcStateAndSyncWithSiblings(IGroupedTask task, List<IGroupedTask> siblings)
        {
            if (task != null && siblings != null)
            {
                MROTaskManager manager = MROManager.Instance(task) as MROTaskManager;
                if (manager != null)
                {
                    if (manager.IsFinished(task))
                    {
                        SyncFinishingToSiblings(task, siblings);
                        task.NOT_NECESSARY = false;
                    }
                    else
                    {
                        bool notNecessary;
                        SyncOpeningToSiblings(task, siblings, out notNecessary);
                        task.NOT_NECESSARY = notNecessary;
                    }
                }
            }
        }

        void SyncOpeningToSiblings(IGroupedTask task, List<IGroupedTask> siblings, out bool notNecessary)
        {
            notNecessary = false;
            // The count excludes the unfinished task itself. With GROUP_LIMIT 2 and one finished
            // sibling, 1 < 2, so flagged siblings become necessary again. With two finished
            // siblings, the task itself becomes NOT_NECESSARY. With a limit of 0 the count is
            // never below it, so an open task is always marked unnecessary.
            int count = 0;

            if (task != null && siblings != null)
            {
                foreach (IGroupedTask sibling in siblings)
                {
                    MROTaskManager manager = MROManager.Instance(sibling) as MROTaskManager;
                    if (manager != null && manager.IsFinished(sibling))
                    {
                        count++;
                    }
                }

                if (count < task.GROUP_LIMIT) //Wird der Task wieder geoeffnet, aendern sich nur die anderen Tasks, die nicht notNecessary gesetzt waren
                {
                    foreach (IGroupedTask sibling in siblings)
                    {
                        if (sibling.NOT_NECESSARY == true)
                        {
                            sibling.NOT_NECESSARY = false;
                            AddToUnsavedItemsIfNotSaved(task, sibling);
                        }
                    }
                }
                else
                {
                    notNecessary = true;
                }
            }
        }

        void SyncFinishingToSiblings(IGroupedTask task, List<IGroupedTask> siblings)
        {
            // Starts at 1 to include the task that has just finished. With GROUP_LIMIT 2 and one
            // finished sibling, 2 >= 2, so every unfinished sibling is marked NOT_NECESSARY and
            // queued for saving. Finished siblings keep their flag.
            int count = 1;
            if (task != null && siblings != null)
            {
                foreach (IGroupedTask sibling in siblings)
                {
                    MROTaskManager manager = MROManager.Instance(sibling) as MROTaskManager;
                    if (manager != null && manager.IsFinished(sibling))
                    {
                        count++;
                    }
                }

                // hier gehören nicht finished Tasks auf Notnecesary gesetzt...
                if (count >= task.GROUP_LIMIT)
                {
                    foreach (IGroupedTask sibling in siblings)
                    {
                        MROTaskManager manager = MROManager.Instance(sibling) as MROTaskManager;
                        if (manager != null && !manager.IsFinished(sibling))
                        {
                            sibling.NOT_NECESSARY = true;

                            // Schreibe die Aenderung in das Dirty-Pool nach oben, da wir ausserhalb der Gruppe Aenderungen vornehmen.
                            AddToUnsavedItemsIfNotSaved(task, sibling);
                        }
                    }
                }
            }
        }
    }
}
