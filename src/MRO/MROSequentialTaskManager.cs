/*
 * Maintains the STATE of chained tasks. A task is Locked while any predecessor is Locked or Open;
 * otherwise it is Finished when finished or marked NOT_NECESSARY, and Open in all other cases. A
 * state change is pushed recursively to successors, with a list of visited UIDs shared through the
 * recursion so that cycles end. Successors whose state changed are queued as unsaved children of
 * their predecessor. ReOpenTask first clears validation on a task and all its successors, then
 * recalculates the states.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO
{
    public class MROSequentialTaskManager
    {
        #region Singleton pattern

        private static MROSequentialTaskManager m_sequentialTaskManagerInstance = null;

        /// <summary>
        /// The argument is not used; every caller gets the same shared instance.
        /// </summary>
        public static MROSequentialTaskManager Instance(IConcatenatedTask task)
        {
            if (m_sequentialTaskManagerInstance == null)
            {
                m_sequentialTaskManagerInstance = new MROSequentialTaskManager();
            }

            return m_sequentialTaskManagerInstance;
        }
        #endregion

        public static CYVIVEXClassList<BaseClass> PostProcessTasks(List<IConcatenatedTask> items)
        {
            CYVIVEXClassList<BaseClass> classList = new CYVIVEXClassList<BaseClass>();

            if (items != null && items.Count > 0)
            {
                foreach (IConcatenatedTask item in items)
                {
                    Instance(item).UpdateSequentialState(item);

                    if (item is BaseClass)
                    {
                        if (!(item as BaseClass).IsSaved())
                        {
                            classList.Add(item as BaseClass);
                        }
                    }
                }
            }

            return classList;
        }

        public virtual void OnPrepareForSave(ITaskChild taskItem, ObjectUpdatedEventArgs e)
        {
            // Items that are not IConcatenatedTask arrive as null, and nothing happens.
            UpdateSequentialState(taskItem as IConcatenatedTask);
        }

        TaskState CalculateState(IConcatenatedTask task)
        {
            if (task != null)
            {
                List<IConcatenatedTask> predecessorList = new List<IConcatenatedTask>();
                predecessorList.AddRange(task.Predecessors());

                // A task with no predecessors, or whose predecessors are all in another state such
                // as Finished, is judged on its own. For example, predecessors Finished and Open
                // give Locked.
                if (predecessorList.Exists(t => t.STATE == (int)TaskState.Locked) || predecessorList.Exists(t => t.STATE == (int)TaskState.Open))
                {
                    return TaskState.Locked;
                }
                else if (task != null)
                {
                    MROTaskManager manager = MROManager.Instance(task) as MROTaskManager;

                    if (manager != null && manager.IsFinished(task))
                    {
                        return TaskState.Finished;
                    }

                    IGroupedTask groupedTask = task as IGroupedTask;
                    if (groupedTask != null && groupedTask.NOT_NECESSARY)
                    {
                        return TaskState.Finished;
                    }
                    return TaskState.Open; // nicht gestartet aber offen...
                }
            }

            return TaskState.Locked;
        }

        bool UpdateSequentialState(IConcatenatedTask task)
        {
            return InternalUpdateSequentialState(task, new List<Guid>());
        }

        bool InternalUpdateSequentialState(IConcatenatedTask task, List<Guid> processedTasks)
        {
            if (task != null)
            {
                TaskState state = CalculateState(task);

                processedTasks.Add(task.UID);

                // Successors are visited only when this task's state actually changed, so
                // recalculation stops along a chain once a state stays the same. The return value
                // reports that change.
                if (task.STATE != (int)state)
                {
                    task.STATE = (int)state;

                    foreach (IConcatenatedTask successorTask in task.Successors())
                    {
                        if (!processedTasks.Contains(successorTask.UID))
                        {
                            // Only a successor whose state changed is attached to this task's
                            // unsaved children. Deeper changed tasks are attached to their own
                            // predecessor during the recursion.
                            if (InternalUpdateSequentialState(successorTask, processedTasks))
                            {
                                if (successorTask is BaseClass)
                                {
                                    task.AddToUnsavedChildren(successorTask as BaseClass);
                                }
                            }
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        public void ReOpenTask(IConcatenatedTask task)
        {
            if (task != null)
            {
                // Example: reopening a finished first task clears its validation and that of its
                // successors. The recalculation then makes it Open, and because its state changed,
                // each successor becomes Locked.
                InternalReOpenTask(task, new List<Guid>());
                UpdateSequentialState(task);
            }
        }

        void InternalReOpenTask(IConcatenatedTask task, List<Guid> processedTasks)
        {
            if (task != null)
            {
                MROTaskManager manager = MROManager.Instance(task) as MROTaskManager;
                // A task whose manager is not an MROTaskManager is not reopened, and its
                // successors are not visited either.
                if (manager != null)
                {
                    manager.ReOpenTask(task);
                    processedTasks.Add(task.UID);

                    foreach (IConcatenatedTask successorTask in task.Successors())
                    {
                        if (!processedTasks.Contains(successorTask.UID))
                        {
                            InternalReOpenTask(successorTask, processedTasks);
                        }
                    }
                }
            }
        }
    }
}
