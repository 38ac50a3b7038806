// Stand-in for the data kernel that loads the MRO plug-in (see README.md): meta classes, classifications,
// meta properties and selective lists, which keep what they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel
{
    public enum SystemObjects
    {
        CONTENT,
        RELATION_DATA,
        META_ATTRIBUTE,
        SYSCLS_METAATTRIBUTE = META_ATTRIBUTE,
        SYSCLS_PLUGIN,
        SYSCLS_RELATIONSHIP,
        SYSCLS_REFERENCE,
        SYSCLS_MRO_TASK_OWNER
    }

    public static class SystemStrings
    {
        public const string META_SOURCE_CLASS_ID = "META_SOURCE_CLASS_ID";
        public const string META_TARGET_CLASS_ID = "META_TARGET_CLASS_ID";
        public const string RELMC_PROPERTY_RELDATACLASSID = "RELMC_PROPERTY_RELDATACLASSID";
        public const string REF_PROPERTY_META_SOURCE_OBJECT = "REF_PROPERTY_META_SOURCE_OBJECT";
    }

    public enum PropertyTypes { String, Double, Integer, Boolean, DateTime, Guid, StringList, Classification }

    public enum PropertyIndexTypes { Undefined, Indexed }

    public enum MetaClassTypes { MRO, RELATION_DATA }

    public class MetaClass : BaseClass
    {
        private readonly Type runtimeType;
        private readonly List<Guid> metaPropertyIDs = new List<Guid>();
        private readonly List<MetaProperty> metaProperties = new List<MetaProperty>();

        protected MetaClass()
        {
        }

        /// <summary>
        /// One of the kernel's own classes.
        /// </summary>
        internal MetaClass(CYVIVEXEnvironment environment, Guid uid, string name, Type runtimeType)
        {
            Environment = environment;
            UID = uid;
            Name = name;
            this.runtimeType = runtimeType;
        }

        public virtual MetaClass Inheritance { get; set; }

        public virtual MetaClassTypes ClassType { get; set; }

        public Guid ModuleID { get; protected set; }

        public List<Guid> ClassificationIDs { get; } = new List<Guid>();

        /// <summary>
        /// The meta properties the class defines itself, those given by UID resolved among the
        /// installed ones.
        /// </summary>
        public virtual CYVIVEXClassList<MetaProperty> MetaProperties
        {
            get
            {
                var result = new CYVIVEXClassList<MetaProperty>();
                result.AddRange(metaProperties);
                result.AddRange(metaPropertyIDs.Select(uid => Environment.TryGetSystemObject(uid, out BaseClass item) ? item as MetaProperty : null).Where(p => p != null));
                return result;
            }
        }

        protected void DefineMetaProperties(List<Guid> metaPropertyUIDs)
        {
            metaPropertyIDs.AddRange(metaPropertyUIDs);
        }

        protected void DefineMetaProperties(CYVIVEXClassList<MetaProperty> properties)
        {
            metaProperties.AddRange(properties);
        }

        public virtual Type GetRuntimeType()
        {
            return runtimeType ?? Inheritance?.GetRuntimeType() ?? typeof(BaseClass);
        }

        public virtual Type GetSystemRuntimeType()
        {
            return GetRuntimeType();
        }

        public bool IsOrDerivesFrom(MetaClass metaClass)
        {
            for (MetaClass current = this; current != null; current = current.Inheritance)
            {
                if (metaClass != null && current.UID.Equals(metaClass.UID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The object of this class with the UID, created when there is none yet.
        /// </summary>
        public BaseClass GetOrCreateInstance(Guid uid)
        {
            return Environment.CYVIVEXDataFactory().GetOrCreateObject(this, uid);
        }
    }

    public class SystemDesignMetaClass : MetaClass
    {
        protected void InitUidAndEnvironment(Guid uid, CYVIVEXEnvironment environment)
        {
            UID = uid;
            Environment = environment;
        }

        protected void InitStrings(string name, string nameSpace, string description)
        {
            Name = name;
            Namespace = nameSpace;
            Description = description;
        }

        protected void SetModuleId(Guid moduleId)
        {
            ModuleID = moduleId;
        }

        protected void DefineClassifications(List<Guid> classificationUIDs)
        {
            ClassificationIDs.AddRange(classificationUIDs);
        }
    }

    public class MetaProperty : BaseClass
    {
        public PropertyTypes PropertyType { get; protected set; }
        public MetaClass MetaAttribute { get; set; }
        public PropertyIndexTypes IndexType { get; set; }
        public bool Autonomous { get; set; }
        public Guid? UnitItemID { get; protected set; }
        public Guid? SelectiveListID { get; protected set; }
        public Guid? MetaReferenceID { get; protected set; }

        /// <summary>
        /// What a new object's property of this kind holds.
        /// </summary>
        public object DefaultValue()
        {
            switch (PropertyType)
            {
                case PropertyTypes.Double: return 0.0;
                case PropertyTypes.DateTime: return DateTime.MinValue;
                case PropertyTypes.Boolean: return false;
                case PropertyTypes.Integer: return 0;
                default: return null;
            }
        }
    }

    public class SystemDesignMetaProperty : MetaProperty
    {
        /// <summary>
        /// The last two arguments are taken and not used by the stand-in.
        /// </summary>
        public static SystemDesignMetaProperty CreateSystemDesignMetaProperty(CYVIVEXEnvironment environment, PropertyTypes propertyType,
            string name, string nameSpace, Guid uid, bool mandatory, int order)
        {
            return new SystemDesignMetaProperty { Environment = environment, PropertyType = propertyType, Name = name, Namespace = nameSpace, UID = uid };
        }

        public void SetUnitItemID(Guid unitItemId)
        {
            UnitItemID = unitItemId;
        }

        public void SetSelectiveList(Guid selectiveListId)
        {
            SelectiveListID = selectiveListId;
        }

        public void SetMetaReferenceID(Guid metaReferenceId)
        {
            MetaReferenceID = metaReferenceId;
        }
    }

    public class SelectiveList : BaseClass
    {
        /// <summary>
        /// Stored value and name of each entry.
        /// </summary>
        public Dictionary<int, string> Items { get; } = new Dictionary<int, string>();
    }

    /// <summary>
    /// A selective list with an entry for each value of an enum.
    /// </summary>
    public class SystemSelectiveList : SelectiveList
    {
        public SystemSelectiveList(CYVIVEXEnvironment environment, Type enumType)
        {
            Environment = environment;
            Name = enumType.Name;
            UID = Guid.NewGuid();
            foreach (object value in Enum.GetValues(enumType))
            {
                Items[Convert.ToInt32(value)] = value.ToString();
            }
        }

        public void SetUID(Guid uid)
        {
            UID = uid;
        }
    }
}

namespace CYVIVEX.Kernel.Classification
{
    public class SystemClassification : MetaClass
    {
        public SystemClassification(Guid uid, CYVIVEXEnvironment environment)
        {
            UID = uid;
            Environment = environment;
        }

        public string CodedName { get => Name; set => Name = value; }
        public string CodedNamespace { get => Namespace; set => Namespace = value; }
        public string CodedDescription { get => Description; set => Description = value; }

        /// <summary>
        /// The interfaces that generated content types of this classification implement; none here.
        /// </summary>
        public virtual string InheritanceString(string prefix)
        {
            return null;
        }
    }

    /// <summary>
    /// A classification with properties whose values are worked out when content is transferred.
    /// </summary>
    public class AutonomousClassification : SystemClassification
    {
        public AutonomousClassification(Guid uid, CYVIVEXEnvironment environment) : base(uid, environment)
        {
        }

        public List<Guid> AutonomousPropertyIDs { get; set; } = new List<Guid>();

        public virtual void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
        }
    }

    public static class TaskClassification
    {
        public static readonly Guid GUID = new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0101");
    }

    public static class UpdateOnChildChangedClassification
    {
        public static readonly Guid GUID = new Guid("5E2A0C41-7C0B-4E8A-9E51-0B6F1D3A0102");
    }
}

namespace CYVIVEX.Kernel.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MethodCustomizingAttribute : Attribute
    {
        public MethodCustomizingAttribute(bool customizable)
        {
            Customizable = customizable;
        }

        public bool Customizable { get; }
    }
}
