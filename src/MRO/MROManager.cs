/*
 * Base job manager that reports progress and weight, decides whether a job is locked, and pushes
 * relevant task changes up to the task owners at save time. Instance maps a job to one of five
 * lazily created shared managers by its interface, and the subclasses override the virtual
 * methods. When a task child is saved, OnPrepareForSave tests RelevantDataChanged and registers
 * the child under each owner from EvaluateTaskOwners. It then refreshes those owners through
 * TaskManager and ProjectInfoManager and attaches the refreshed objects to the child's unsaved
 * children. PostProcessTasks does the same for a batch.
 */
namespace CYVIVEX.MRO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CYVIVEX.Content;
    using CYVIVEX.Kernel;

    #region MROManager
    public class MROManager
    {
        /// <summary>
        /// One shared instance per manager kind, created on first request by Instance and reused
        /// afterwards.
        /// </summary>
        private static MROManager m_mroInstance;
        private static MROTaskManager m_taskInstance;
        private static MROProgressTaskManager m_progressTaskInstance;
        private static MROCheckTaskManager m_checkTaskInstance;
        private static MROWorkpackageManager m_wpInstance;
        /// <summary>
        /// Unsaved changes to any of these names, or to the task's value property, count as task
        /// data and trigger a TaskManager refresh of the owners.
        /// </summary>
        private string[] TASK_RELEVANT_PROPERTY_NAMES = new string[] {
            NameUtility.WEIGHT,
            NameUtility.PROGRESS,
            NameUtility.TECH_STATUS,
            NameUtility.ORGA_STATUS,
            NameUtility.ACTIVE
        };

        /// <summary>
        /// Unsaved changes to these names trigger a ProjectInfoManager refresh of owners that carry
        /// project information.
        /// </summary>
        private string[] PROJECT_PROPERTY_NAMES = new string[]
        {
            NameUtility.TASK_OWNER,
            NameUtility.PLANNED_START,
            NameUtility.PLANNED_FINISH,
            NameUtility.STARTED,
            NameUtility.FINISHED
        };

        #region public static methods

        public static MROManager Instance(IJob job)
        {
            if (job == null)
            {
                throw new System.ArgumentNullException("Job must not be null!");
            }

            // Checks run from most to least specific, so a job implementing several interfaces
            // gets the first match; for example, a progress-reporting check task is handled by
            // MROProgressTaskManager. Jobs matching none get the plain MROManager.
            if (job is IProgressReportingTask)
            {
                if (m_progressTaskInstance == null)
                {
                    m_progressTaskInstance = new MROProgressTaskManager();
                }
                return m_progressTaskInstance;
            }
            else if (job is ICheckTask)
            {
                if (m_checkTaskInstance == null)
                {
                    m_checkTaskInstance = new MROCheckTaskManager();
                }
                return m_checkTaskInstance;
            }
            else if (job is ITask)
            {
                if (m_taskInstance == null)
                {
                    m_taskInstance = new MROTaskManager();
                }
                return m_taskInstance;
            }
            else if (job is IWorkPackage)
            {
                if (m_wpInstance == null)
                {
                    m_wpInstance = new MROWorkpackageManager();
                }
                return m_wpInstance;
            }

            if (m_mroInstance == null)
            {
                m_mroInstance = new MROManager();
            }
            return m_mroInstance;
        }

        #endregion public static methods

        #region public virtual methods

        /// <summary>
        /// The base manager never locks a job; the timestamp matters only in overrides.
        /// </summary>
        public virtual bool IsLocked(IJob job, DateTime? timeStamp = null)
        {
            if (job == null)
            {
                throw new System.ArgumentNullException("Job must not be null!");
            }

            return false;
        }

        public virtual double GetProgress(IJob job)
        {
            if (job == null)
            {
                throw new System.ArgumentNullException("Job must not be null!");
            }

            // Only a ContentClass whose PROGRESS value is boxed as a double is read. An int or
            // null value, or any other job type, gives 0.
            if (job is ContentClass)
            {
                ContentClass contentClass = job as ContentClass;
                BaseProperty property;
                if (contentClass.TryGetProperty(NameUtility.PROGRESS, out property))
                {
                    if (property.GetValue() != null && property.GetValue() is double)
                    {
                        return (double)property.GetValue();
                    }
                }
            }

            return 0;
        }

        public virtual double GetWeight(ITaskItem item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            // A zero weight on a task defaults to 1 so that it still counts in weighted sums.
            // Non-task items keep 0, and negative weights are kept as they are.
            double weight = item.WEIGHT;
            if (weight == 0 && item is ITask)
            {
                weight = 1; // Defaultwert setzen...
            }

            return weight;
        }

        public virtual void SetWeight(ITaskItem item, double weight)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            // A locked item silently keeps its old weight.
            if (!this.IsLocked(item))
            {
                item.WEIGHT = weight;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first that reports a change: configured
        /// target structure, hierarchy, task properties, then project properties.
        /// </summary>
        public virtual bool RelevantDataChanged(ITaskChild item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            if (item is IConfigurableTaskChild)
            {
                // Ermittelt ob die konfigurierte Zielstruktur geändert wurde.
                if ((item as IConfigurableTaskChild).RelevantDataChanged())
                {
                    return true;
                }
            }

            // Hierarchy-Änderungen haben immer eine Auswirkung...
            if (this.HierarchyDataChanged(item))
            {
                return true;
            }

            if (this.TaskPropertyChanged(item))
            {
                return true;
            }

            return this.ProjectinfoPropertyChanged(item);
        }

        protected virtual bool HierarchyDataChanged(ITaskChild item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            // A new or deleted item always changes the hierarchy, so its owners must be refreshed.
            if (item.IsDeleted || item.IsNewInstance)
            {
                return true;
            }

            // Es wird geprüft, ob sich der taskOwner des Arbeitspaketes geändert hat...
            BaseProperty ownerProperty;
            string taskOwnerRefPropertyName = item.GetTaskOwnerLinkName();

            // An item with no owner link name, or without that property, counts as changed only by
            // being new or deleted.
            if (!string.IsNullOrEmpty(taskOwnerRefPropertyName))
            {
                if (item.TryGetProperty(taskOwnerRefPropertyName, out ownerProperty))
                {
                    if (!ownerProperty.IsSaved())
                    {
                        // hierarchiedaten Owner-Link wurde geändert...
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Configurable tasks may name their own value property. An empty name, like every other
        /// item, falls back to NameUtility.VALUE.
        /// </summary>
        protected virtual string GetValuePropertyName(ITaskChild task)
        {
            if (task != null && task is IConfigurableTask)
            {
                string valuePropertyName = (task as IConfigurableTask).GetValuePropertyName();

                if (!String.IsNullOrEmpty(valuePropertyName))
                {
                    return valuePropertyName;
                }
            }
            return NameUtility.VALUE;
        }

        protected virtual bool TaskPropertyChanged(ITaskChild item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            // A copy is made per call, so adding the item's value property name never alters the
            // shared field.
            List<string> taskRelevantProperties = new List<string>(TASK_RELEVANT_PROPERTY_NAMES);
            taskRelevantProperties.Add(GetValuePropertyName(item));

            foreach (BaseProperty property in item.Properties.UnsavedProperties())
            {
                if (taskRelevantProperties.Contains(property.Name))
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual bool ProjectinfoPropertyChanged(ITaskChild item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            foreach (BaseProperty property in item.Properties.UnsavedProperties())
            {
                if (PROJECT_PROPERTY_NAMES.Contains(property.Name))
                {
                    return true;
                }
            }

            return false;
        }

        public static List<ITaskOwner> EvaluateTaskOwners(ITaskChild taskItem)
        {
            List<ITaskOwner> taskOwners = new List<ITaskOwner>();

            if (taskItem != null)
            {
                // The primary owner comes first, then the alternative owners in their order. Nulls
                // are dropped, and an owner already in the list, by Contains, is not added again.
                ITaskOwner owner = taskItem.TaskOwner();
                if (owner != null)
                {
                    taskOwners.Add(owner);
                }

                if (taskItem is IHasAlternativeTaskOwners)
                {
                    IEnumerable<ITaskOwner> owners = (taskItem as IHasAlternativeTaskOwners).AlternativeTaskOwners();

                    if (owners != null)
                    {
                        foreach (ITaskOwner alternativeOwner in owners)
                        {
                            if (alternativeOwner != null && !taskOwners.Contains(alternativeOwner))
                            {

                                taskOwners.Add(alternativeOwner);
                            }
                        }
                    }
                }
            }

            return taskOwners;
        }

        public virtual void OnPrepareForSave(ITaskChild taskItem, ObjectUpdatedEventArgs e)
        {
            if (taskItem == null)
            {
                throw new System.ArgumentNullException("TaskItem must not be null!");
            }

            if (this.RelevantDataChanged(taskItem))
            {
                // Hier geht es mit der Aktualisierung der Owner los....allen Task-Owners wird das arbeitspaket "zugeordnet"
                foreach (ITaskOwner owner in EvaluateTaskOwners(taskItem))
                {
                    // Registration needs both sides to be ContentClass; otherwise the owner is
                    // still refreshed below, but the child is not linked to it.
                    if (owner is ContentClass && taskItem is ContentClass)
                    {
                        // Falls noch nicht geschehen, wird der unsaved child
                        // geändert.. (da Refreshhistory auf dem RestProvider
                        // aufruft)

                        (owner as ContentClass).RegisterAsChild(taskItem as ContentClass);
                    }

                    // A fresh list per owner collects what that owner's refreshes return, and
                    // AddRangeUnique keeps each object once.
                    CYVIVEXClassList<BaseClass> classes = new CYVIVEXClassList<BaseClass>();

                    if (owner != null)
                    {
                        // Task data or hierarchy changes refresh the owner's task data.
                        // Project-info or hierarchy changes also refresh its project data when it
                        // has any, so a hierarchy change triggers both refreshes.
                        if (this.TaskPropertyChanged(taskItem) || this.HierarchyDataChanged(taskItem))
                        {
                            classes.AddRangeUnique(TaskManager.GetInstance().RefreshOwner(owner).OfType<BaseClass>());
                        }
                    }

                    if (owner is IProjectInformation)
                    {
                        if (this.ProjectinfoPropertyChanged(taskItem) || this.HierarchyDataChanged(taskItem))
                        {
                            classes.AddRangeUnique(ProjectInfoManager.GetInstance().RefreshOwner(owner as IProjectInformation).OfType<BaseClass>());
                        }
                    }

                    // Attaching the refreshed objects as unsaved children of the item makes them
                    // part of the same save.
                    foreach (BaseClass bc in classes)
                    {
                        taskItem.AddToUnsavedChildren(bc);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike OnPrepareForSave, this does not check which properties changed: every owner of
        /// every item is refreshed. Owners are collected first, so an owner shared by several items
        /// is refreshed once. Only pairs where both owner and item are ContentClass are registered
        /// and refreshed. The combined refreshed objects are returned for the caller to save.
        /// </summary>
        public static CYVIVEXClassList<BaseClass> PostProcessTasks(List<ITaskChild> items)
        {
            CYVIVEXClassList<BaseClass> classList = new CYVIVEXClassList<BaseClass>();

            if (items != null && items.Count > 0)
            {
                List<ContentClass> changedTaskOwnerLinks = new List<ContentClass>();
                foreach (ITaskChild item in items)
                {
                    foreach (var owner in EvaluateTaskOwners(item))
                    {
                        if (owner is ContentClass && item is ContentClass)
                        {
                            ContentClass ownerContent = (ContentClass)owner;
                            ownerContent.RegisterAsChild(item as ContentClass);

                            if (!changedTaskOwnerLinks.Contains(ownerContent))
                            {
                                changedTaskOwnerLinks.Add(ownerContent);
                            }
                        }
                    }
                }

                foreach (var owner in changedTaskOwnerLinks)
                {
                    classList.AddRangeUnique(TaskManager.GetInstance().RefreshOwner(owner as ITaskOwner).OfType<BaseClass>());

                    if (owner is IProjectInformation)
                    {
                        classList.AddRangeUnique(ProjectInfoManager.GetInstance().RefreshOwner(owner as IProjectInformation).OfType<BaseClass>());
                    }
                }
            }

            return classList;
        }

        /// <summary>
        /// Does nothing here and leaves cancel unchanged; task managers override it to block edits
        /// to locked properties.
        /// </summary>
        public virtual void OnPropertyValueValidating(IJob task, BaseProperty property, object value, object oldValue, object originalValue, ref bool cancel)
        {
        }
        #endregion public virtual methods
    }

    #endregion MROManager
}
