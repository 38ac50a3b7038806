/*
 * Registers the MRO module with the host through MEF exports and, while initialized, reacts to
 * kernel events to keep task objects consistent. Initialize stores the environment and subscribes
 * four handlers on its event manager. Terminate removes the same four and clears the environment,
 * which is what Initialized reports. Before a save, objects are routed by interface to the
 * grouped, sequential and general task managers. After replication, replicated task objects are
 * post-processed and the results saved together, and reverting a task child also reverts its
 * unsaved owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using CYVIVEX.Injection;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// The "ID" metadata holds the same GUID as the static ID property, which
    /// MROSystemDefinitionProvider reports as its module ID.
    /// </summary>
    [Export(typeof(ICyvivexPlugin))]
    [ExportMetadata("ID", "A4FF45D7-20C7-451A-A58A-1001B5B1EA7B")]
    [ExportMetadata("Type", typeof(MROPlugin))]
    [ExportMetadata("Name", "MRO")]
    [ExportMetadata("Description", "Maintenance Repair Overhaul")]
    [ExportMetadata("Version", 2)]
    [ExportMetadata("Company", "Fentalin GmbH")]
    [ExportMetadata("MinimumKernelVersion", "4.0.0.0")]
    public class MROPlugin : ICyvivexModule, ICyvivexPlugin, ICodeSnippetProvider
    {
        #region ICyvivexPlugin
        /// <summary>
        /// Parsed anew on each read, but the value never changes.
        /// </summary>
        public static Guid ID
        {
            get
            {
                return Guid.Parse("A4FF45D7-20C7-451A-A58A-1001B5B1EA7B");
            }
        }

        #endregion ICyvivexPlugin

        public CYVIVEXEnvironment Environment { get; private set; }
        /// <summary>
        /// Always the shared provider instance, whether or not the plugin is initialized.
        /// </summary>
        public Data.ISystemDefinitionProvider SystemDefinitionsProvider => MROSystemDefinitionProvider.Instance;

        /// <summary>
        /// Throws ArgumentNullException on a null environment before anything is stored. The
        /// environment is assigned first because each subscription reads it through
        /// this.Environment.
        /// </summary>
        public virtual void Initialize(CYVIVEXEnvironment environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("Environment must not be null!");
            }
            Environment = environment;
            this.Environment.GetEventManager().PrepareForSave += new Kernel.BaseClass.PrepareObjectForSaveHandler(this.MROPlugin_PrepareForSave);
            this.Environment.GetEventManager().AfterRevertLocalChanges += new Kernel.BaseClass.PrepareObjectForSaveHandler(this.MROPlugin_AfterRevertLocalChanges);
            this.Environment.GetEventManager().PropertyValueValidating += new Kernel.BaseClass.PropertyValueValidatingHandler(this.MROPlugin_PropertyValueValidating);
            this.Environment.GetEventManager().ReplicationCompleted += new Kernel.Replication.ReplicationConfiguration.ReplicatoinHandler(MROPlugin_ReplicationCompleted);
        }

        /// <summary>
        /// Only ITaskChild senders are handled; the revert is passed on to the child's owner with
        /// the same event arguments.
        /// </summary>
        private void MROPlugin_AfterRevertLocalChanges(Kernel.BaseClass sender, Kernel.ObjectUpdatedEventArgs e)
        {
            if(sender is ITaskChild)
            {
                var child = sender as ITaskChild;
                this.RevertOwners(child.TaskOwner(), e);
            }
        }

        /// <summary>
        /// Does nothing for a null owner, an owner that is not a BaseClass, or an owner that is
        /// already saved. Otherwise it copies application, session and validation information from
        /// the event and reverts without staged processing.
        /// </summary>
        private void RevertOwners(ITaskOwner owner, Kernel.ObjectUpdatedEventArgs e)
        {
            if (owner != null)
            {
                var bc = owner as Kernel.BaseClass;
                if (bc != null)
                {
                    if (!bc.IsSaved())
                    {
                        var updateInformation = new Kernel.ObjectUpdateInformation
                        {
                            Application = e.Application,
                            UpdateSession = e.CurrentSession,
                            ValidationInformation = e.ValidationInformation,
                            StagedProcessing = false
                        };
                        bc.RevertUnsavedChanges(updateInformation);
                    }
                }
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate removal matches on target and
        /// method. If the event manager is null, the environment is kept, so Initialized still
        /// returns true.
        /// </summary>
        public virtual void Terminate()
        {
            if (this.Environment != null)
            {
                Kernel.CyvivexEventManager em = Environment.GetEventManager();
                if (em != null)
                {
                    em.PrepareForSave -= new Kernel.BaseClass.PrepareObjectForSaveHandler(MROPlugin_PrepareForSave);
                    em.AfterRevertLocalChanges -= new Kernel.BaseClass.PrepareObjectForSaveHandler(this.MROPlugin_AfterRevertLocalChanges);
                    em.PropertyValueValidating -= new Kernel.BaseClass.PropertyValueValidatingHandler(this.MROPlugin_PropertyValueValidating);
                    em.ReplicationCompleted -= new Kernel.Replication.ReplicationConfiguration.ReplicatoinHandler(this.MROPlugin_ReplicationCompleted);
                    Environment = null;
                }
            }
        }

        /// <summary>
        /// Skipped when either the sender or the event arguments are in staged processing; null
        /// arguments count as not staged. The checks are independent, so an object implementing
        /// several interfaces is handled by each matching manager in the order shown.
        /// </summary>
        private void MROPlugin_PrepareForSave(Kernel.BaseClass sender, Kernel.ObjectUpdatedEventArgs e)
        {
            if (!sender.StagedProcessing && (e == null || !e.StagedProcessing))
            {
                if(sender is IGroupedTask)
                {
                    GroupedTaskManager.Instance().OnPrepareForSave(sender as IGroupedTask, e);
                }
                if(sender is IConcatenatedTask)
                {
                    MROSequentialTaskManager.Instance(sender as IConcatenatedTask).OnPrepareForSave(sender as IConcatenatedTask, e);
                }
                if(sender is ITaskChild)
                {
                    MROManager.Instance(sender as ITaskChild).OnPrepareForSave(sender as ITaskChild, e);
                }
                // Only new owners are refreshed here; existing ones are not.
                if (sender is ITaskOwner && sender.IsNewInstance)
                {
                    this.ExecuteRefreshOwnerForNewInstance(sender as ITaskOwner);
                }
            }
        }

        /// <summary>
        /// Asks TaskManager to refresh the owner and queues each returned BaseClass as an unsaved
        /// child of the owner. The entry whose UID equals the owner's own is skipped, so the owner
        /// is never added to itself, and a null result queues nothing.
        /// </summary>
        private void ExecuteRefreshOwnerForNewInstance(ITaskOwner taskOwner)
        {
            if (taskOwner != null)
            {
                var bc = taskOwner as Kernel.BaseClass;
                if (bc != null)
                {
                    var propagateSession = TaskManager.GetInstance().RefreshOwner(taskOwner);
                    if (propagateSession != null)
                    {
                        foreach (var item in propagateSession.OfType<Kernel.BaseClass>())
                        {
                            if(!bc.UID.Equals(item.UID))
                                bc.AddToUnsavedChildren(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the sender, the arguments and the result are all non-null. Each
        /// replicated item goes into every list whose interface it implements, so one object can
        /// reach more than one manager.
        /// </summary>
        private void MROPlugin_ReplicationCompleted(Kernel.Replication.ReplicationConfiguration sender, Kernel.Replication.ReplicationEventArgs e)
        {
            if(sender != null && e != null)
            {
                if(e.Result != null)
                {
                    List<IGroupedTask> groupedTasks = new List<IGroupedTask>();
                    List<IConcatenatedTask> concatenatedTasks = new List<IConcatenatedTask>();
                    List<ITaskChild> taskChildren = new List<ITaskChild>();
                    // The foreach casts each item to RelationalObject, so an item of another type
                    // throws InvalidCastException.
                    foreach (Kernel.RelationalObject item in e.Result.AllItems())
                    {
                        if (item is IGroupedTask)
                            groupedTasks.Add((IGroupedTask)item);
                        if (item is IConcatenatedTask)
                            concatenatedTasks.Add((IConcatenatedTask)item);
                        if (item is ITaskChild)
                            taskChildren.Add((ITaskChild)item);
                    }
                    // MROManager runs even on an empty list, and its result is the collection the
                    // other results merge into. The grouped and sequential managers run only when
                    // they have items.
                    var result = MROManager.PostProcessTasks(taskChildren);
                    if (groupedTasks.Count > 0)
                    {
                        result.AddRangeUnique(GroupedTaskManager.PostProcessTasks(groupedTasks));
                    }
                    if (concatenatedTasks.Count > 0)
                    {
                        result.AddRangeUnique(MROSequentialTaskManager.PostProcessTasks(concatenatedTasks));
                    }
                    // Everything is saved in one call with StagedProcessing set to true, a flag
                    // that MROPlugin_PrepareForSave checks before doing any work.
                    var updateInformation = new Kernel.ObjectUpdateInformation
                    {
                        StagedProcessing = true
                    };
                    result.SaveAllItems(updateInformation);
                }
            }
        }

        /// <summary>
        /// Only ITask senders are handled. MROManager sets processed by reference and that value
        /// becomes e.Cancel, so a true result cancels the pending value change.
        /// </summary>
        private void MROPlugin_PropertyValueValidating(Kernel.BaseClass sender, Kernel.BaseProperty property, Kernel.ValueCancelArgs e)
        {
            if(sender != null && sender is ITask)
            {
                bool processed = false;
                MROManager.Instance(sender as ITask).OnPropertyValueValidating(sender as IJob, property, e.Value, e.OldValue, e.OriginalValue, ref processed);
                e.Cancel = processed;
            }
        }

        public virtual bool Initialized()
        {
            return this.Environment != null;
        }

        #region ICyvivexCodeSnippetProvider
        
        /// <summary>
        /// Returns a one-element array holding the assembled MRO snippet menu.
        /// </summary>
        public virtual ICodeSnippetMenuItem[] GetMenuItems()
        {
            List<ICodeSnippetMenuItem> result = new List<ICodeSnippetMenuItem>();
            result.Add(CodeSnippet.MROCodeSnippetMenuItem.AssembleMenuItems());
            return result.ToArray();
        }
        #endregion
    }
}
