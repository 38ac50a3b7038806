// Stand-in for the data kernel that loads the MRO plug-in (see README.md): the environment, its data
// factory, its system objects and its language manager, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Language;

namespace CYVIVEX
{
    public class CYVIVEXEnvironment
    {
        private static readonly Dictionary<SystemObjects, Guid> SystemObjectUIDs = new Dictionary<SystemObjects, Guid>
        {
            { SystemObjects.CONTENT, new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0001") },
            { SystemObjects.RELATION_DATA, new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0002") },
            { SystemObjects.META_ATTRIBUTE, new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0003") },
            { SystemObjects.SYSCLS_PLUGIN, new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0004") },
            { SystemObjects.SYSCLS_RELATIONSHIP, new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0005") },
            { SystemObjects.SYSCLS_REFERENCE, new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0006") },
            // The task owner class of the MRO module, known to the kernel by its UID.
            { SystemObjects.SYSCLS_MRO_TASK_OWNER, new Guid("53CD8AAB-8C0F-43B7-94F7-3DBD5B913FA7") },
        };

        private readonly CyvivexEventManager eventManager = new CyvivexEventManager();
        private readonly DataFactory dataFactory;
        private readonly List<ISystemDefinitions> installedDefinitions = new List<ISystemDefinitions>();

        public CYVIVEXEnvironment()
        {
            dataFactory = new DataFactory(this);
            AddKernelClass(SystemObjects.CONTENT, "CONTENT", typeof(Content.ContentClass));
            AddKernelClass(SystemObjects.RELATION_DATA, "RELATION_DATA", typeof(RelationData));
            AddKernelClass(SystemObjects.META_ATTRIBUTE, "META_ATTRIBUTE", typeof(BaseClass));
            AddKernelClass(SystemObjects.SYSCLS_PLUGIN, "PLUGIN", typeof(BaseClass));
            AddKernelClass(SystemObjects.SYSCLS_RELATIONSHIP, "RELATIONSHIP", typeof(Relationship));
            AddKernelClass(SystemObjects.SYSCLS_REFERENCE, "REFERENCE", typeof(Reference));
        }

        private void AddKernelClass(SystemObjects systemObject, string name, Type runtimeType)
        {
            dataFactory.Register(new MetaClass(this, SystemObjectUIDs[systemObject], name, runtimeType));
        }

        public LanguageManager LanguageManager { get; } = new LanguageManager("de", "en");

        /// <summary>
        /// The definition sets applied so far, in the order they were applied.
        /// </summary>
        public IEnumerable<ISystemDefinitions> InstalledDefinitions => installedDefinitions;

        public CyvivexEventManager GetEventManager()
        {
            return eventManager;
        }

        public DataFactory CYVIVEXDataFactory()
        {
            return dataFactory;
        }

        public MetaClass GetSystemMetaClass(SystemObjects systemObject)
        {
            return TryGetSystemObjectUID(systemObject, out Guid uid) ? dataFactory.MetaClass(uid) : null;
        }

        public bool TryGetSystemObject(Guid uid, out BaseClass systemObject)
        {
            return dataFactory.TryGetObject(uid, out systemObject);
        }

        /// <summary>
        /// Answers the UID of a system object, and true only when that object is installed.
        /// </summary>
        public bool TryGetSystemObjectUID(SystemObjects systemObject, out Guid uid)
        {
            return SystemObjectUIDs.TryGetValue(systemObject, out uid) && dataFactory.TryGetObject(uid, out _);
        }

        /// <summary>
        /// Does what the kernel does when it loads a module: registers every definition of each set by
        /// UID, then lets the set update its system content.
        /// </summary>
        public void ApplySystemDefinitions(ISystemDefinitionProvider provider)
        {
            foreach (ISystemDefinitions definitions in provider.Definitions)
            {
                IEnumerable<BaseClass> items = definitions.DefineSystemMetaProperties(this)
                    .Concat<BaseClass>(definitions.DefineSystemClassifications(this))
                    .Concat(definitions.DefineSystemMetaClasses(this))
                    .Concat(definitions.DefineSystemSelectiveLists(this));
                foreach (BaseClass item in items)
                {
                    dataFactory.Register(item);
                }
                if (!installedDefinitions.Contains(definitions))
                {
                    installedDefinitions.Add(definitions);
                }
                definitions.UpdateSystemContent(this);
            }
        }

        /// <summary>
        /// The class an object of the meta class is created as: the runtime type that an installed
        /// module names for the class or its nearest parent, else the kernel's own.
        /// </summary>
        internal Type RuntimeType(MetaClass metaClass)
        {
            for (MetaClass current = metaClass; current != null; current = current.Inheritance)
            {
                foreach (ISystemDefinitions definitions in installedDefinitions)
                {
                    string name = definitions.SystemRuntypeName(current);
                    if (name != null)
                    {
                        return definitions.GetType().Assembly.GetType(name, true);
                    }
                }
            }
            return metaClass.GetRuntimeType();
        }
    }

    public class CYVIVEXSession
    {
    }
}

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Holds every object of the environment by UID: system objects and content alike.
    /// </summary>
    public class DataFactory
    {
        private readonly CYVIVEXEnvironment environment;
        private readonly Dictionary<Guid, BaseClass> objects = new Dictionary<Guid, BaseClass>();

        internal DataFactory(CYVIVEXEnvironment environment)
        {
            this.environment = environment;
        }

        public IEnumerable<BaseClass> Objects => objects.Values;

        internal void Register(BaseClass item)
        {
            objects[item.UID] = item;
        }

        internal bool TryGetObject(Guid uid, out BaseClass item)
        {
            return objects.TryGetValue(uid, out item);
        }

        public MetaClass MetaClass(Guid uid)
        {
            return TryGetObject(uid, out BaseClass item) ? item as MetaClass : null;
        }

        public Content.ContentClass ContentObject(Guid uid)
        {
            return TryGetObject(uid, out BaseClass item) ? item as Content.ContentClass : null;
        }

        /// <summary>
        /// Creates a new object of the meta class, as the given generated class or else as the
        /// class's runtime type.
        /// </summary>
        public BaseClass CreateObject(MetaClass metaClass, Type generatedType = null, Guid? uid = null)
        {
            Type type = generatedType ?? environment.RuntimeType(metaClass);
            var item = (BaseClass)Activator.CreateInstance(type);
            item.Init(environment, metaClass, uid ?? Guid.NewGuid());
            Register(item);
            return item;
        }

        public T CreateObject<T>(MetaClass metaClass) where T : BaseClass
        {
            return (T)CreateObject(metaClass, typeof(T));
        }

        internal BaseClass GetOrCreateObject(MetaClass metaClass, Guid uid)
        {
            return TryGetObject(uid, out BaseClass item) ? item : CreateObject(metaClass, null, uid);
        }
    }
}

namespace CYVIVEX.Language
{
    public class LanguageManager
    {
        private readonly List<string> languages;

        public LanguageManager(params string[] languages)
        {
            this.languages = languages.ToList();
        }

        public bool TryGetLanguageIndex(string language, out int index)
        {
            index = languages.IndexOf(language);
            return index >= 0;
        }
    }
}
