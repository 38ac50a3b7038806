/*
 * Defines the MRO system meta properties: fixed names and UIDs for value, state, weight,
 * ownership, date and status properties, and a factory that builds one meta property for each name
 * and UID pair. DefineSystemMetaProperties creates fifteen properties in the System.MRO namespace.
 * Where needed it attaches a unit, a selective list, an index or a reference, and it returns
 * everything as one list for the V4.0 system definitions to merge. The STATE list UID and the task
 * owner reference UID must match the objects that MROSystemDefinitions_V400 creates under the same
 * values.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Holds only static members and constants, so nothing here depends on an instance.
    /// </summary>
    public class MROMetaProperties
    {
        /// <summary>
        /// The UID that the state selective list is given where lists are defined; the
        /// STATE property links to its list through this value.
        /// </summary>
        public static Guid SLL_STATE_UID = GuidUtility.MRO_SEQUENTIAL_STATE_SELLIST_UID;

        //#Meta
        public const string NS_SYSTEM_MRO = "System.MRO";

        //#Property

        //##Names
        public const string PROPERTY_NAME_VALUE = "VALUE";
        /// <summary>
        /// Each name constant is passed to the factory together with the UID constant of the same
        /// suffix, for example PROPERTY_NAME_STATE with PROPERTY_UID_STATE.
        /// </summary>
        public const string PROPERTY_NAME_PREVIOUSVALUE = "PREVIOUSVALUE";
        public const string PROPERTY_NAME_VALUE_OK = "VALUE";
        public const string PROPERTY_NAME_VALUE_DONE = "VALUE";
        /// <summary>
        /// STATE stores an integer that is chosen from the state selective list.
        /// </summary>
        public const string PROPERTY_NAME_STATE = "STATE";
        public const string PROPERTY_NAME_NOTAPPLICABLE = "NOTAPPLICABLE";
        public const string PROPERTY_NAME_WEIGHT = "WEIGHT";

        //##Guids
        public static Guid PERCENT_UNIT_ITEM_ID = new Guid("9DA94A2E-DE94-4CE8-A33F-C24EBD814CC9");
        /// <summary>
        /// VALUE and PREVIOUSVALUE are both created as Double and tagged with the unit item
        /// PERCENT_UNIT_ITEM_ID.
        /// </summary>
        public static Guid PROPERTY_UID_VALUE = new Guid("F220BB7B-3B57-4091-8E99-6880E384A3D2");
        public static Guid PROPERTY_UID_PREVIOUSVALUE = new Guid("02411A81-532D-4948-A6B4-599C28F73BB2");
        public static Guid PROPERTY_UID_VALUE_OK = new Guid("CAD85E98-9953-4FCE-BADA-2C83C0790F5B");
        public static Guid PROPERTY_UID_VALUE_DONE = new Guid("5F956EFE-8AF5-4379-8F12-7B050A5B87E3");
        /// <summary>
        /// STATE is created as Integer and bound to the list SLL_STATE_UID, whose entries are built
        /// from the TaskState enum.
        /// </summary>
        public static Guid PROPERTY_UID_STATE = new Guid("0DF284D9-5CB3-4BB4-8041-5D1124610E05");
        public static Guid PROPERTY_UID_NOTAPPLICABLE = new Guid("87F50C21-2D01-41D1-BFAA-9CD5F4318F4C");
        public static Guid PROPERTY_UID_WEIGHT = new Guid("4BD6083F-7728-4DEA-9C8B-7E4906493600");

        #region V4.0

        /// <summary>
        /// The V4.0 block adds ownership, date and status properties; TASK_OWNER stores the owning
        /// object's Guid.
        /// </summary>
        public const string PROPERTY_NAME_TASK_OWNER = "TASK_OWNER";
        public const string PROPERTY_NAME_FINISHED = "FINISHED";
        public const string PROPERTY_NAME_PROGRESS = "PROGRESS";
        public const string PROPERTY_NAME_STARTED = "STARTED";
        public const string PROPERTY_NAME_PLANNED_END = "PLANNED_END";
        public const string PROPERTY_NAME_TECH_STATUS = "TECH_STATUS";
        public const string PROPERTY_NAME_PLANNED_START = "PLANNED_START";
        public const string PROPERTY_NAME_ORGA_STATUS = "ORGA_STATUS";

        /// <summary>
        /// PROPERTY_UID_TASK_OWNER belongs to the only property that this factory marks as Indexed.
        /// </summary>
        public static Guid PROPERTY_UID_TASK_OWNER = new Guid("B2E82331-D75E-4CC6-A4B8-C3F0F0DD1902");
        public static Guid PROPERTY_UID_FINISHED = new Guid("4991FB58-12B2-4448-A5D6-061DE9FB34A5");
        public static Guid PROPERTY_UID_PROGRESS = new Guid("0620D0A2-504C-4A3B-BBD7-CBA24FF55EED");
        public static Guid PROPERTY_UID_STARTED = new Guid("E9A96062-B29D-4521-A69D-A0D2BA7855AF");
        public static Guid PROPERTY_UID_PLANNED_END = new Guid("8ED0D323-2E1C-47D4-BD9D-6BB09F644157");
        public static Guid PROPERTY_UID_TECH_STATUS = new Guid("F029C457-4B72-42E5-9BC3-F8A394561153");
        public static Guid PROPERTY_UID_PLANNED_START = new Guid("A5362EC2-6A40-4E05-828A-68064BA60633");
        public static Guid PROPERTY_UID_ORGA_STATUS = new Guid("3CA55E1E-5EE9-417E-B6F8-5D05309EB84E");

        #endregion

        #region System MetaProperties
        /// <summary>
        /// Builds a new list on every call. Each property is created through
        /// CreateSystemDesignMetaProperty with its type, name, the System.MRO namespace and its
        /// UID, then given a description and, for some, further settings.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // Fetched once and shared by every property that is given a meta attribute; the state,
            // weight, task owner, date, progress and technical status properties are left without one.
            MetaClass metaAttribute = environment.GetSystemMetaClass(SystemObjects.SYSCLS_METAATTRIBUTE);
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

            SystemDesignMetaProperty mpValue = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Double, PROPERTY_NAME_VALUE, NS_SYSTEM_MRO, PROPERTY_UID_VALUE, false, 0);
            mpValue.Description = "Value";
            // Value and Previous value carry the same percent unit item, so both are expressed in
            // one unit.
            mpValue.SetUnitItemID(PERCENT_UNIT_ITEM_ID);
            mpValue.MetaAttribute = metaAttribute;

            SystemDesignMetaProperty mpPreviousValue = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Double, PROPERTY_NAME_PREVIOUSVALUE, NS_SYSTEM_MRO, PROPERTY_UID_PREVIOUSVALUE, false, 0);
            mpPreviousValue.Description = "Previous value";
            mpPreviousValue.SetUnitItemID(PERCENT_UNIT_ITEM_ID);
            mpPreviousValue.MetaAttribute = metaAttribute;

            // OK and Done are Booleans and, unlike Value, get no unit.
            SystemDesignMetaProperty mpValueOk = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Boolean, PROPERTY_NAME_VALUE_OK, NS_SYSTEM_MRO, PROPERTY_UID_VALUE_OK, false, 0);
            mpValueOk.Description = "OK";
            mpValueOk.MetaAttribute = metaAttribute;

            SystemDesignMetaProperty mpValueDone = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Boolean, PROPERTY_NAME_VALUE_DONE, NS_SYSTEM_MRO, PROPERTY_UID_VALUE_DONE, false, 0);
            mpValueDone.Description = "Done";
            mpValueDone.MetaAttribute = metaAttribute;

            SystemDesignMetaProperty mpState = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Integer, PROPERTY_NAME_STATE, NS_SYSTEM_MRO, PROPERTY_UID_STATE, false, 0);
            mpState.Description = "State";
            // The list is linked by UID only. The list itself is built in
            // MROSystemDefinitions_V400.DefineSystemSelectiveLists from the same GuidUtility UID,
            // so the two values must stay equal.
            mpState.SetSelectiveList(SLL_STATE_UID);

            // Declared as MetaProperty, yet still given the shared meta attribute, since
            // Description and MetaAttribute are reachable through the base type.
            MetaProperty mpNotApplicable = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Boolean, PROPERTY_NAME_NOTAPPLICABLE, NS_SYSTEM_MRO, PROPERTY_UID_NOTAPPLICABLE, false, 0);
            mpNotApplicable.Description = "Not applicable";
            mpNotApplicable.MetaAttribute = metaAttribute;

            MetaProperty mpWeight = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Double, PROPERTY_NAME_WEIGHT, NS_SYSTEM_MRO, PROPERTY_UID_WEIGHT, false, 0);
            mpWeight.Description = "Weight";

            SystemDesignMetaProperty mpTaskOwner = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Guid, PROPERTY_NAME_TASK_OWNER, NS_SYSTEM_MRO, PROPERTY_UID_TASK_OWNER, false, 0);
            // Only this property is given an index type in this method.
            mpTaskOwner.IndexType = PropertyIndexTypes.Indexed;
            mpTaskOwner.Description = "Owner";
            // Points at REF_UID_REF_TASKOWNER, the reference that DefineSystemReferences creates
            // and links to the task owner system class.
            mpTaskOwner.SetMetaReferenceID(MROSystemDefinitions_V400.REF_UID_REF_TASKOWNER);

            // The four date properties (start, finish, planned start and planned end) are
            // DateTime, while progress, technical status and organizational status are Double.
            MetaProperty mpFinished = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.DateTime, PROPERTY_NAME_FINISHED, NS_SYSTEM_MRO, PROPERTY_UID_FINISHED, false, 0);
            mpFinished.Description = "Finish date";

            MetaProperty mpProgress = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Double, PROPERTY_NAME_PROGRESS, NS_SYSTEM_MRO, PROPERTY_UID_PROGRESS, false, 0);
            mpProgress.Description = "Progress";

            MetaProperty mpStarted = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.DateTime, PROPERTY_NAME_STARTED, NS_SYSTEM_MRO, PROPERTY_UID_STARTED, false, 0);
            mpStarted.Description = "Start date";

            MetaProperty mpPlannedEnd = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.DateTime, PROPERTY_NAME_PLANNED_END, NS_SYSTEM_MRO, PROPERTY_UID_PLANNED_END, false, 0);
            mpPlannedEnd.Description = "Planned finish date";

            MetaProperty mpTechStatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Double, PROPERTY_NAME_TECH_STATUS, NS_SYSTEM_MRO, PROPERTY_UID_TECH_STATUS, false, 0);
            mpTechStatus.Description = "Technical status";

            MetaProperty mpPlannedStart = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.DateTime, PROPERTY_NAME_PLANNED_START, NS_SYSTEM_MRO, PROPERTY_UID_PLANNED_START, false, 0);
            mpPlannedStart.Description = "Planned start date";

            MetaProperty mpOrgaStatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.Double, PROPERTY_NAME_ORGA_STATUS, NS_SYSTEM_MRO, PROPERTY_UID_ORGA_STATUS, false, 0);
            mpOrgaStatus.Description = "Organizational status";
            // Organizational status is the only V4.0 property given the meta attribute.
            mpOrgaStatus.MetaAttribute = metaAttribute;

            // The list follows definition order, with the older properties first and the V4.0 ones
            // after. MROSystemDefinitions_V400 merges this list ahead of the classification
            // properties.
            metaProperties.Add(mpValue);
            metaProperties.Add(mpPreviousValue);
            metaProperties.Add(mpValueOk);
            metaProperties.Add(mpValueDone);
            metaProperties.Add(mpState);
            metaProperties.Add(mpNotApplicable);
            metaProperties.Add(mpWeight);
            metaProperties.Add(mpTaskOwner);
            metaProperties.Add(mpFinished);
            metaProperties.Add(mpProgress);
            metaProperties.Add(mpStarted);
            metaProperties.Add(mpPlannedEnd);
            metaProperties.Add(mpTechStatus);
            metaProperties.Add(mpPlannedStart);
            metaProperties.Add(mpOrgaStatus);
            return metaProperties;
        }
        #endregion
    }
}
