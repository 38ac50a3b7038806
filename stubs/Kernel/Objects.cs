// Stand-in for the data kernel that loads the MRO plug-in (see README.md): objects, their properties and
// links, saving and reverting.
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class BaseClass
    {
        public delegate void PrepareObjectForSaveHandler(BaseClass sender, ObjectUpdatedEventArgs e);
        public delegate void PropertyValueValidatingHandler(BaseClass sender, BaseProperty property, ValueCancelArgs e);

        private readonly Dictionary<int, string> internationalDescriptions = new Dictionary<int, string>();
        private readonly CYVIVEXClassList<BaseClass> unsavedChildren = new CYVIVEXClassList<BaseClass>();

        public Guid UID { get; protected set; }
        public CYVIVEXEnvironment Environment { get; protected set; }
        public MetaClass MetaClass { get; private set; }
        public string Name { get; set; }
        public string Namespace { get; set; }
        public string Description { get; set; }
        public bool IsNewInstance { get; private set; } = true;
        public bool IsDeleted { get; private set; }
        /// <summary>
        /// True while the object is saved as staged.
        /// </summary>
        public bool StagedProcessing { get; private set; }
        public CYVIVEXPropertyList<BaseProperty> Properties { get; } = new CYVIVEXPropertyList<BaseProperty>();

        /// <summary>
        /// Gives a new object its identity and the properties that its meta class and that class's
        /// parents define, each holding its type's default.
        /// </summary>
        internal void Init(CYVIVEXEnvironment environment, MetaClass metaClass, Guid uid)
        {
            Environment = environment;
            MetaClass = metaClass;
            UID = uid;
            for (MetaClass current = metaClass; current != null; current = current.Inheritance)
            {
                foreach (MetaProperty metaProperty in current.MetaProperties)
                {
                    if (!TryGetProperty(metaProperty.Name, out _))
                    {
                        Properties.Add(new BaseProperty(this, metaProperty.Name, metaProperty.DefaultValue()));
                    }
                }
            }
        }

        /// <summary>
        /// The named property; one that the object lacks is added without a value.
        /// </summary>
        public BaseProperty this[string name]
        {
            get
            {
                if (!TryGetProperty(name, out BaseProperty property))
                {
                    property = new BaseProperty(this, name, null);
                    Properties.Add(property);
                }
                return property;
            }
        }

        public bool TryGetProperty(string name, out BaseProperty property)
        {
            property = Properties.FirstOrDefault(p => p.Name == name);
            return property != null;
        }

        public bool TryGetValue<T>(string propertyName, out T value)
        {
            if (TryGetProperty(propertyName, out BaseProperty property) && property.GetValue() is T typed)
            {
                value = typed;
                return true;
            }
            value = default(T);
            return false;
        }

        public bool TryGetPropertyValue<T>(string propertyName, out T value)
        {
            return TryGetValue(propertyName, out value);
        }

        public bool TrySetValue<T>(string propertyName, T value)
        {
            return this[propertyName].SetValue(value);
        }

        public bool TrySetPropertyValue<T>(string propertyName, T value)
        {
            return TrySetValue(propertyName, value);
        }

        public bool IsSaved()
        {
            return !IsNewInstance && !Properties.UnsavedProperties().Any();
        }

        /// <summary>
        /// The item is committed together with this object on its next save.
        /// </summary>
        public bool AddToUnsavedChildren(BaseClass item)
        {
            if (item == null || item == this || unsavedChildren.Contains(item))
            {
                return false;
            }
            unsavedChildren.Add(item);
            return true;
        }

        public void SetInternationalDescription(int languageIndex, string description)
        {
            internationalDescriptions[languageIndex] = description;
        }

        public string InternationalDescription(int languageIndex)
        {
            return internationalDescriptions.TryGetValue(languageIndex, out string description) ? description : null;
        }

        public virtual int NumberOfDisplayStrings()
        {
            return 1;
        }

        public virtual string DisplayStringItem(int priorityIndex)
        {
            return UID.ToString();
        }

        /// <summary>
        /// Marks the object deleted; its next save stores it as deleted.
        /// </summary>
        public void Delete()
        {
            IsDeleted = true;
        }

        /// <summary>
        /// A user's save: raises PrepareForSave with the names of the unsaved properties, then commits
        /// the object and, recursively, its unsaved children.
        /// </summary>
        public void Save(ObjectUpdateInformation updateInformation = null)
        {
            StagedProcessing = updateInformation != null && updateInformation.StagedProcessing;
            var e = new ObjectUpdatedEventArgs(updateInformation)
            {
                ChangedProperties = Properties.UnsavedProperties().Select(p => p.Name).ToList()
            };
            Environment.GetEventManager().OnPrepareForSave(this, e);
            Commit(new HashSet<BaseClass>());
            StagedProcessing = false;
        }

        private void Commit(HashSet<BaseClass> committed)
        {
            if (committed.Add(this))
            {
                IsNewInstance = false;
                Properties.ForEach(p => p.Commit());
                var children = unsavedChildren.ToList();
                unsavedChildren.Clear();
                children.ForEach(child => child.Commit(committed));
            }
        }

        /// <summary>
        /// Puts the saved values back, drops the unsaved children and raises AfterRevertLocalChanges.
        /// </summary>
        public void RevertUnsavedChanges(ObjectUpdateInformation updateInformation)
        {
            Properties.ForEach(p => p.Revert());
            unsavedChildren.Clear();
            Environment.GetEventManager().OnAfterRevertLocalChanges(this, new ObjectUpdatedEventArgs(updateInformation));
        }
    }

    public class RelationalObject : BaseClass
    {
        /// <summary>
        /// Resolves the UID held by the named link through the data factory.
        /// </summary>
        public bool TryGetLinkedObject(string linkName, out ContentClass linkedObject)
        {
            linkedObject = TryGetValue(linkName, out Guid uid) ? Environment.CYVIVEXDataFactory().ContentObject(uid) : null;
            return linkedObject != null;
        }

        public bool TrySetLinkedObject(string linkName, ContentClass linkedObject)
        {
            return TrySetValue<object>(linkName, linkedObject?.UID);
        }

        /// <summary>
        /// The objects of the meta class or any class below it whose named link holds this object,
        /// alone or among several UIDs.
        /// </summary>
        public CYVIVEXClassList<BaseClass> ReferencedByObjects(MetaClass metaClass, string[] linkNames)
        {
            var result = new CYVIVEXClassList<BaseClass>();
            foreach (BaseClass item in Environment.CYVIVEXDataFactory().Objects)
            {
                if (item.MetaClass != null && item.MetaClass.IsOrDerivesFrom(metaClass) && linkNames.Any(name => Links(item, name)))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private bool Links(BaseClass item, string linkName)
        {
            return item.TryGetProperty(linkName, out BaseProperty link)
                && (UID.Equals(link.GetValue()) || (link.GetValue() is IEnumerable<Guid> uids && uids.Contains(UID)));
        }
    }

    public class RelationData : RelationalObject
    {
    }

    public class Relationship : BaseClass
    {
    }

    public class Reference : BaseClass
    {
    }

    public class BaseProperty
    {
        private readonly BaseClass owner;
        private object value;
        private object savedValue;
        private DateTime? savedTimeStamp;
        private bool unsaved;

        internal BaseProperty(BaseClass owner, string name, object value)
        {
            this.owner = owner;
            Name = name;
            this.value = savedValue = value;
        }

        public string Name { get; }
        public DateTime? ValidationTimeStamp { get; private set; }

        public object GetValue()
        {
            return value;
        }

        public bool IsNull()
        {
            return value == null;
        }

        public bool IsSaved()
        {
            return !unsaved;
        }

        /// <summary>
        /// Raises PropertyValueValidating first and drops the change when a handler cancels it.
        /// </summary>
        public bool SetValue(object newValue)
        {
            if (Equals(newValue, value))
            {
                return true;
            }
            var e = new ValueCancelArgs { Value = newValue, OldValue = value, OriginalValue = savedValue };
            owner.Environment?.GetEventManager().OnPropertyValueValidating(owner, this, e);
            if (e.Cancel)
            {
                return false;
            }
            value = newValue;
            unsaved = true;
            return true;
        }

        public void SetValidationTimestamp(DateTime? timeStamp, object validationInformation = null)
        {
            if (timeStamp != ValidationTimeStamp)
            {
                ValidationTimeStamp = timeStamp;
                unsaved = true;
            }
        }

        internal void Commit()
        {
            savedValue = value;
            savedTimeStamp = ValidationTimeStamp;
            unsaved = false;
        }

        internal void Revert()
        {
            value = savedValue;
            ValidationTimeStamp = savedTimeStamp;
            unsaved = false;
        }
    }

    public class CYVIVEXPropertyList<T> : List<T> where T : BaseProperty
    {
        public IEnumerable<T> UnsavedProperties()
        {
            return this.Where(p => !p.IsSaved()).ToList();
        }
    }

    public class CYVIVEXClassList<T> : List<T> where T : BaseClass
    {
        /// <summary>
        /// Adds the items whose UID is not in the list yet.
        /// </summary>
        public void AddRangeUnique(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                if (!this.Any(existing => existing.UID.Equals(item.UID)))
                {
                    Add(item);
                }
            }
        }

        public void SaveAllItems(ObjectUpdateInformation updateInformation)
        {
            ForEach(item => item.Save(updateInformation));
        }
    }
}

namespace CYVIVEX.Content
{
    public class ContentClass : Kernel.RelationalObject
    {
        private readonly Kernel.CYVIVEXClassList<ContentClass> registeredChildren = new Kernel.CYVIVEXClassList<ContentClass>();

        public void RegisterAsChild(ContentClass child)
        {
            registeredChildren.AddRangeUnique(new[] { child });
        }

        public Kernel.CYVIVEXClassList<ContentClass> RegisteredChildren()
        {
            return registeredChildren;
        }
    }
}
