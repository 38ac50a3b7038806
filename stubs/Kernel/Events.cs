// Stand-in for the data kernel that loads the MRO plug-in (see README.md): the kernel's events and their
// arguments, replication included.
using System.Collections.Generic;
using CYVIVEX.Kernel.Replication;

namespace CYVIVEX.Kernel
{
    public class CyvivexEventManager
    {
        public event BaseClass.PrepareObjectForSaveHandler PrepareForSave;
        public event BaseClass.PrepareObjectForSaveHandler AfterRevertLocalChanges;
        public event BaseClass.PropertyValueValidatingHandler PropertyValueValidating;
        public event ReplicationConfiguration.ReplicatoinHandler ReplicationCompleted;

        internal void OnPrepareForSave(BaseClass sender, ObjectUpdatedEventArgs e)
        {
            PrepareForSave?.Invoke(sender, e);
        }

        internal void OnAfterRevertLocalChanges(BaseClass sender, ObjectUpdatedEventArgs e)
        {
            AfterRevertLocalChanges?.Invoke(sender, e);
        }

        internal void OnPropertyValueValidating(BaseClass sender, BaseProperty property, ValueCancelArgs e)
        {
            PropertyValueValidating?.Invoke(sender, property, e);
        }

        /// <summary>
        /// Reports a finished replication, as the kernel does once the received objects are in.
        /// </summary>
        public void OnReplicationCompleted(ReplicationConfiguration sender, ReplicationEventArgs e)
        {
            ReplicationCompleted?.Invoke(sender, e);
        }
    }

    public class ObjectUpdateInformation
    {
        public string Application { get; set; }
        public CYVIVEXSession UpdateSession { get; set; }
        public object ValidationInformation { get; set; }
        public bool StagedProcessing { get; set; }
    }

    public class ObjectUpdatedEventArgs
    {
        public ObjectUpdatedEventArgs(ObjectUpdateInformation updateInformation)
        {
            if (updateInformation != null)
            {
                Application = updateInformation.Application;
                CurrentSession = updateInformation.UpdateSession;
                ValidationInformation = updateInformation.ValidationInformation;
                StagedProcessing = updateInformation.StagedProcessing;
            }
        }

        public string Application { get; }
        public CYVIVEXSession CurrentSession { get; }
        public object ValidationInformation { get; }
        public bool StagedProcessing { get; }
        public List<string> ChangedProperties { get; set; } = new List<string>();
    }

    public class ValueCancelArgs
    {
        public object Value { get; set; }
        public object OldValue { get; set; }
        public object OriginalValue { get; set; }
        public bool Cancel { get; set; }
    }
}

namespace CYVIVEX.Kernel.Replication
{
    public class ReplicationConfiguration
    {
        public delegate void ReplicatoinHandler(ReplicationConfiguration sender, ReplicationEventArgs e);
    }

    public class ReplicationEventArgs
    {
        public ReplicationEventArgs(ReplicationResult result)
        {
            Result = result;
        }

        public ReplicationResult Result { get; }
    }

    public class ReplicationResult
    {
        private readonly List<RelationalObject> items;

        public ReplicationResult(IEnumerable<RelationalObject> receivedItems)
        {
            items = new List<RelationalObject>(receivedItems);
        }

        public IEnumerable<RelationalObject> AllItems()
        {
            return items;
        }
    }
}
