/*
 * Builds the fixed set of system meta properties used by the MRO classification namespaces. Each
 * property is created through SystemDesignMetaProperty.CreateSystemDesignMetaProperty from a type,
 * a name, a namespace and a UID. The UIDs come from the static fields here or from the two
 * statically imported task classification classes. Each property then gets a description, and some
 * also get the system meta attribute. The returned list is built anew on every call.
 */
using System;
using CYVIVEX.Kernel;
using static CYVIVEX.MRO.Classification.MROGroupedTaskClassification;
using static CYVIVEX.MRO.Classification.MROSequentialTaskClassification;

namespace CYVIVEX.MRO
{
    public class MROClassificationMetaProperties
    {
        /// <summary>
        /// Namespace for every property below except the two ID list properties.
        /// </summary>
        public const string NS_SYSTEM_MRO = "System.Classification.MRO";
        /// <summary>
        /// These UIDs identify each property and are passed as the UID argument. Guid cannot be
        /// const, so each Guid.Parse runs once, when the type is initialized.
        /// </summary>
        public static Guid PROPERTY_UID_NOTAPPLICABLE = Guid.Parse("245e69be-1f2c-4913-87d1-96790ce590cb");
        /// <summary>
        /// Used only by the sibling and predecessor ID list properties, which are the two marked
        /// Autonomous.
        /// </summary>
        public const string NS_SYSTEM_MRO_AUTONOMOUS = "System.Classification.MRO.Autonomous";
        public static Guid PROPERTY_UID_VALUE_UNDEFINED = Guid.Parse("17b98b6f-08fe-4370-a634-4a3338187c75");
        public static Guid PROPERTY_UID_TECH_STATUS = Guid.Parse("b1b1fe09-c7ba-430f-b78b-0f2a98843970");
        public static Guid PROPERTY_UID_WEIGHT = Guid.Parse("b49eb764-cd36-4f23-bb8c-a8bfc7033a86");
        public static Guid PROPERTY_UID_VALUE_BOOL = Guid.Parse("44904469-d539-4c79-b065-2f623acc8f1a");
        public static Guid PROPERTY_UID_VALUE_DOUBLE = Guid.Parse("61990e3f-2cbb-411e-9d30-ad8377e468bf");
        public static Guid PROPERTY_UID_PREVIOUS_VALUE = Guid.Parse("000e9713-3490-471a-8646-6dd2b9306ba0");
        public static Guid PROPERTY_UID_STATE = Guid.Parse("3831bb31-69bb-45e6-96bc-4c63c100786f");
        public static Guid PROPERTY_UID_PLANNED_START = Guid.Parse("07c0e692-5eed-423f-adc7-eba55c7d805c");
        public static Guid PROPERTY_UID_PLANNED_FINISH = Guid.Parse("ec6037f5-719d-441c-9d81-e13dd6e47930");
        public static Guid PROPERTY_UID_STARTED = Guid.Parse("bce5c639-eb2c-4c4f-8e0f-d3c892e94a1f");
        public static Guid PROPERTY_UID_FINISHED = Guid.Parse("6ad88130-daca-48d8-95e0-a7ecd6c91381");
        public static Guid PROPERTY_UID_ORGA_STATUS = Guid.Parse("72a45b00-75c8-4bbd-a8f6-5e56d941e615");
        public static Guid PROPERTY_UID_PROGRESS = Guid.Parse("ec85b632-2c54-4ae9-a2f8-f6a02eee6c4d");

        /// <summary>
        /// Needs a non-null environment, because it is dereferenced at once to fetch the meta
        /// attribute class. Returns 18 properties, in the order they are created.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // Fetched once and shared by the six properties that take it: undefined value, not
            // applicable, boolean value, double value, previous value and organizational status.
            // The other twelve keep whatever MetaAttribute they were created with.
            MetaClass systemMetaAttribute = environment.GetSystemMetaClass(SystemObjects.META_ATTRIBUTE);

            CYVIVEXClassList<MetaProperty> res = new CYVIVEXClassList<MetaProperty>();
            // Three properties use NameUtility.VALUE in NS_SYSTEM_MRO: this String one, the
            // Boolean one and the Classification one further down. In this method only their type
            // and UID set them apart.
            SystemDesignMetaProperty systemUndefinedProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, NameUtility.VALUE, NS_SYSTEM_MRO, PROPERTY_UID_VALUE_UNDEFINED, false, 1);
            systemUndefinedProperty.Description = "Undefined";
            systemUndefinedProperty.MetaAttribute = systemMetaAttribute;
            SystemDesignMetaProperty systemValueNotApplicableProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, NameUtility.NOTAPPLICABLE, NS_SYSTEM_MRO, PROPERTY_UID_NOTAPPLICABLE, false, 2);
            systemValueNotApplicableProperty.Description = "Not Applicable";
            systemValueNotApplicableProperty.MetaAttribute = systemMetaAttribute;
            SystemDesignMetaProperty techStatusProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Classification, NameUtility.TECH_STATUS, NS_SYSTEM_MRO, PROPERTY_UID_TECH_STATUS, false, 2);
            techStatusProperty.Description = "Technical Status";
            SystemDesignMetaProperty weightProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Classification, NameUtility.WEIGHT, NS_SYSTEM_MRO, PROPERTY_UID_WEIGHT, false, 2);
            weightProperty.Description = "Weighting";
            SystemDesignMetaProperty systemBoolProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, NameUtility.VALUE, NS_SYSTEM_MRO, PROPERTY_UID_VALUE_BOOL, false, 1);
            systemBoolProperty.Description = "Value Boolean";
            systemBoolProperty.MetaAttribute = systemMetaAttribute;
            // NOT_NECESSARY_PROPERTY_NAME, NOT_NECESSARY_PROPERTY_UID, the GROUP_LIMIT names and
            // the other unqualified upper-case names come from the using static imports of the
            // grouped and sequential task classifications.
            SystemDesignMetaProperty notNecessaryProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, NOT_NECESSARY_PROPERTY_NAME, NS_SYSTEM_MRO, NOT_NECESSARY_PROPERTY_UID, false, 0);
            notNecessaryProperty.Description = "Not Necessary";
            SystemDesignMetaProperty groupLimitProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, GROUP_LIMIT_PROPERTY_NAME, NS_SYSTEM_MRO, GROUP_LIMIT_PROPERTY_UID, false, 0);
            groupLimitProperty.Description = "Group Limit";

            // The stored type comes from the PropertyTypes argument, here Classification, and not
            // from the description text.
            SystemDesignMetaProperty systemDoubleProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Classification, NameUtility.VALUE, NS_SYSTEM_MRO, PROPERTY_UID_VALUE_DOUBLE, false, 1);
            systemDoubleProperty.Description = "Value Double";
            systemDoubleProperty.MetaAttribute = systemMetaAttribute;
            SystemDesignMetaProperty previousValueProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Classification, NameUtility.PREVIOUS_VALUE, NS_SYSTEM_MRO, PROPERTY_UID_PREVIOUS_VALUE, false, 1);
            previousValueProperty.Description = "Previous Progress";
            previousValueProperty.MetaAttribute = systemMetaAttribute;
            // The UID comes from this class, while the name comes from one of the static imports.
            SystemDesignMetaProperty stateProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, STATE_PROPERTY_NAME, NS_SYSTEM_MRO, PROPERTY_UID_STATE, false, 0);
            stateProperty.Description = "State";
            // None of the four DateTime properties for planned and actual start and finish is
            // given the system meta attribute.
            SystemDesignMetaProperty plannedStart = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DateTime, NameUtility.PLANNED_START, NS_SYSTEM_MRO, PROPERTY_UID_PLANNED_START, false, 1);
            plannedStart.Description = "Planned execution";
            SystemDesignMetaProperty plannedFinish = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DateTime, NameUtility.PLANNED_FINISH, NS_SYSTEM_MRO, PROPERTY_UID_PLANNED_FINISH, false, 1);
            plannedFinish.Description = "Planned finish date";
            SystemDesignMetaProperty startedProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DateTime, NameUtility.STARTED, NS_SYSTEM_MRO, PROPERTY_UID_STARTED, false, 1);
            startedProperty.Description = "Started";
            SystemDesignMetaProperty finishedProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DateTime, NameUtility.FINISHED, NS_SYSTEM_MRO, PROPERTY_UID_FINISHED, false, 1);
            finishedProperty.Description = "Finished";
            SystemDesignMetaProperty orgaStatusProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Classification, NameUtility.ORGA_STATUS, NS_SYSTEM_MRO, PROPERTY_UID_ORGA_STATUS, false, 1);
            orgaStatusProperty.Description = "Organizational status";
            orgaStatusProperty.MetaAttribute = systemMetaAttribute;
            SystemDesignMetaProperty progressProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Classification, NameUtility.PROGRESS, NS_SYSTEM_MRO, PROPERTY_UID_PROGRESS, false, 2);
            progressProperty.Description = "Progress";

            // IDS_METAPROP_GUID is qualified with its class here and on the predecessor list
            // because both statically imported classes declare it, and an unqualified use would be
            // ambiguous to the compiler. Only these two properties set IndexType to Undefined and
            // Autonomous to true.
            SystemDesignMetaProperty siblingIdList = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.StringList, SIBLING_IDS_PROPERTY_NAME, NS_SYSTEM_MRO_AUTONOMOUS, CYVIVEX.MRO.Classification.MROGroupedTaskClassification.IDS_METAPROP_GUID, false, 0);
            siblingIdList.IndexType = PropertyIndexTypes.Undefined;
            siblingIdList.Description = "Sibling IDs";
            siblingIdList.Autonomous = true;
            SystemDesignMetaProperty predecessorIdList = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.StringList, PREDECESSOR_IDS_PROPERTY_NAME, NS_SYSTEM_MRO_AUTONOMOUS, CYVIVEX.MRO.Classification.MROSequentialTaskClassification.IDS_METAPROP_GUID, false, 0);
            predecessorIdList.IndexType = PropertyIndexTypes.Undefined;
            predecessorIdList.Description = "Predecessor IDs";
            predecessorIdList.Autonomous = true;

            // Every property created above is added exactly once, so the list holds 18 entries and
            // nothing else.
            res.Add(systemUndefinedProperty);
            res.Add(systemValueNotApplicableProperty);
            res.Add(techStatusProperty);
            res.Add(weightProperty);
            res.Add(systemBoolProperty);
            res.Add(notNecessaryProperty);
            res.Add(groupLimitProperty);
            res.Add(systemDoubleProperty);
            res.Add(previousValueProperty);
            res.Add(stateProperty);
            res.Add(plannedStart);
            res.Add(plannedFinish);
            res.Add(startedProperty);
            res.Add(finishedProperty);
            res.Add(orgaStatusProperty);
            res.Add(progressProperty);
            res.Add(siblingIdList);
            res.Add(predecessorIdList);

            return res;
        }
    }
}
