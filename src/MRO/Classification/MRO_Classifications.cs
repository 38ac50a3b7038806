/*
 * Declares the MRO classification objects, each registered under a fixed UID. Each constructor
 * passes its UID to the base class and sets the coded name, namespace and description, and some
 * constructors also define meta properties. Parent classifications are chosen by overriding
 * Inheritance, which looks up a metaclass by UID through the environment's data factory; the
 * setter throws, so the parent cannot be reassigned. Classes derived from JobClassification extend
 * the job property list through GetPropertyIDs instead of calling DefineMetaProperties themselves.
 * The sequential and grouped task classifications are autonomous: SetAdditionalInformation fills
 * their ID property on outgoing content with related task UIDs, resolved from the content object
 * at that moment.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Service;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Obsolescent
    /// </summary>
    public class TaskClassification : SystemClassification
    {
        public TaskClassification(CYVIVEXEnvironment environment) : base(GuidUtility.TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_TASK";
            CodedNamespace = "MRO.Classification.Obsolescent";
            CodedDescription = "Task classification object";
        }

        /// <summary>
        /// Fixes the parent classification: the getter resolves the kernel's task classification
        /// metaclass through the data factory on each read.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // The fully qualified name is needed because this namespace declares its own
                // TaskClassification, which would otherwise be the one resolved here.
                return Environment.CYVIVEXDataFactory().MetaClass(Kernel.Classification.TaskClassification.GUID);
            }
            set
            {
                // Assigning a parent is rejected with NotSupportedException; every class in this
                // file that overrides Inheritance does the same.
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Obsolescent
    /// </summary>
    public class CommissioningCheckClassification : SystemClassification
    {
        public CommissioningCheckClassification(CYVIVEXEnvironment environment) : base(GuidUtility.COMMISSIONING_CHECK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_COMMISSIONINGCHECK";
            CodedNamespace = "MRO.Classification.Obsolescent";
            CodedDescription = "Commissioning check classification object";

            // Registers the undefined-value and not-applicable meta properties. No Inheritance
            // override follows, so this class keeps the parent that SystemClassification provides.
            DefineMetaProperties(new List<Guid>()
                {
                    MROClassificationMetaProperties.PROPERTY_UID_VALUE_UNDEFINED,
                    MROClassificationMetaProperties.PROPERTY_UID_NOTAPPLICABLE
                });
        }
    }

    /// <summary>
    /// Obsolescent
    /// </summary>
    public class CommissioningInfoClassification : SystemClassification
    {
        public CommissioningInfoClassification(CYVIVEXEnvironment environment) : base(GuidUtility.COMMISSIONING_INFO_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_COMMISSIONININFO";
            CodedNamespace = "MRO.Classification.Obsolescent";
            CodedDescription = "Commissioning info classification object";

            DefineMetaProperties(new List<Guid>()
                {
                    MROClassificationMetaProperties.PROPERTY_UID_VALUE_UNDEFINED
                });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Uses the kernel task classification as its parent, the same parent
                // TaskClassification above uses.
                return Environment.CYVIVEXDataFactory().MetaClass(Kernel.Classification.TaskClassification.GUID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Obsolescent
    /// </summary>
    public class WorkPackageClassification : SystemClassification
    {
        public WorkPackageClassification(CYVIVEXEnvironment environment) :
            base(GuidUtility.WORKPACKAGE_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_WORKPACKAGE";
            CodedNamespace = "MRO.Classification.Obsolescent";
            CodedDescription = "Workpackage classification object";
        }
    }

    /// <summary>
    /// Obsolescent
    /// </summary>
    public class CommissioningWorkPackageClassification : SystemClassification
    {
        public CommissioningWorkPackageClassification(CYVIVEXEnvironment environment) :
            base(GuidUtility.COMMISSIONING_WORKPACKAGE_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_COMMISSIONINGWORKPACKAGE";
            CodedNamespace = "MRO.Classification.Obsolescent";
            CodedDescription = "Commissioning Workpackage classification object";
        }

        public override MetaClass Inheritance
        {
            get
            {
                // The parent is the obsolescent WorkPackageClassification declared above, looked
                // up by the same UID that class passes to its base constructor.
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.WORKPACKAGE_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Job classification for inspection tasks: its properties are the JobClassification defaults
    /// plus a boolean value, and its parent is the MRO task classification.
    /// </summary>
    public class MROInspectionTaskClassification : JobClassification
    {
        public MROInspectionTaskClassification(CYVIVEXEnvironment environment) : base(GuidUtility.MRO_INSPECTION_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_INSPECTION_TASK";
            CodedDescription = "Inspection Task Classification Object";
        }

        /// <summary>
        /// Runs from the JobClassification constructor, before this constructor's body, so it must
        /// not rely on anything this class sets. The result is tech status, weight and the boolean
        /// value, in that order.
        /// </summary>
        protected override List<Guid> GetPropertyIDs()
        {
            List<Guid> propertyIDs = base.GetPropertyIDs();
            propertyIDs.Add(MROClassificationMetaProperties.PROPERTY_UID_VALUE_BOOL);
            return propertyIDs;
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.MRO_TASK_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }        
    }

    public class MROCheckTaskClassification : JobClassification
    {
        public MROCheckTaskClassification(CYVIVEXEnvironment environment) : base(GuidUtility.MRO_CHECK_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_CHECK_TASK";
            CodedDescription = "Check Task Classification Object";
           
        }

        protected override List<Guid> GetPropertyIDs()
        {
            List<Guid> propertyIDs = base.GetPropertyIDs();
            propertyIDs.Add(MROClassificationMetaProperties.PROPERTY_UID_VALUE_BOOL);
            return propertyIDs;
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.MRO_TASK_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The prefix argument is ignored; the same interface name is returned on every call.
        /// </summary>
        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.ICheckTask";
        }
    }

    /// <summary>
    /// Derives directly from SystemClassification, so it gets no job properties and defines none
    /// itself; its parent comes from the base class.
    /// </summary>
    public class MROOptionalClassification : SystemClassification
    {
        public MROOptionalClassification(CYVIVEXEnvironment environment) : base(GuidUtility.MRO_OPTIONAL_TASK_CLASSIFICATION_UID, environment)
        {
            CodedNamespace = "MRO.Classification";
            CodedName = "MROCLS_MRO_OPTIONAL_TASK";
            CodedDescription = "Optional Task Classification Object";
        }

        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.IOptional";
        }
    }

    /// <summary>
    /// Progress task classification whose parent is the measurement task classification rather than
    /// the MRO task classification.
    /// </summary>
    public class MROProgressTaskClassification : JobClassification
    {
        public MROProgressTaskClassification(CYVIVEXEnvironment environment)
            : base(GuidUtility.MRO_PROGRESS_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_PROGRESS_TASK";
            CodedDescription = "Progress Task Classification Object";
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.MRO_MEASUREMENT_TASK_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Each read yields a new empty list, so this classification reports no meta properties,
        /// even though the JobClassification constructor still calls DefineMetaProperties with tech
        /// status and weight.
        /// </summary>
        public override CYVIVEXClassList<MetaProperty> MetaProperties
        {
            get
            {
                return new CYVIVEXClassList<MetaProperty>();
            }
        }

        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.IProgressReportingTask";
        }
    }

    public class MROMeasurementTaskClassification : JobClassification
    {
        public MROMeasurementTaskClassification(CYVIVEXEnvironment environment)
            : base(GuidUtility.MRO_MEASUREMENT_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_MEASUREMENT_TASK";
            CodedDescription = "Measurement Task Classification Object";
        }

        /// <summary>
        /// Adds a numeric value and the previous value to the job defaults, giving tech status,
        /// weight, double value and previous value, in that order.
        /// </summary>
        protected override List<Guid> GetPropertyIDs()
        {
            List<Guid> propertyIDs = base.GetPropertyIDs();
            propertyIDs.Add(MROClassificationMetaProperties.PROPERTY_UID_VALUE_DOUBLE);
            propertyIDs.Add(MROClassificationMetaProperties.PROPERTY_UID_PREVIOUS_VALUE);
            return propertyIDs;
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.MRO_TASK_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Keeps JobClassification's default properties and the base Inheritance, changing only the
    /// interface name it reports.
    /// </summary>
    public class MROConfigureTaskClassification : JobClassification
    {
        public MROConfigureTaskClassification(CYVIVEXEnvironment environment)
            : base(GuidUtility.MRO_CONFIGURE_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_CONFIGURABLE_TASK";
            CodedDescription = "Configurable Task Classification Object";
        }

        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.IConfigurableTask";
        }
    }

    /// <summary>
    /// Classification for tasks chained by predecessors: it defines a state meta property and one
    /// autonomous ID property that holds predecessor UIDs.
    /// </summary>
    public class MROSequentialTaskClassification : AutonomousClassification
    {
        public static string PREDECESSOR_IDS_PROPERTY_NAME = "PREDECESSOR_IDS";
        public static string STATE_PROPERTY_NAME = "STATE";

        /// <summary>
        /// Meta property ID of the autonomous predecessor list; SetAdditionalInformation matches
        /// property values against it.
        /// </summary>
        public static Guid IDS_METAPROP_GUID = new Guid("46DFAC62-94C1-47AC-BC51-E3FCAEBE17F8");        

        public MROSequentialTaskClassification(CYVIVEXEnvironment environment) : base(GuidUtility.MRO_SEQUENTIAL_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_SEQUENTIALTASK";
            CodedNamespace = "MRO.Classification";
            CodedDescription = "Sequential task classification object";

            DefineMetaProperties(new List<Guid>()
            {
                MROClassificationMetaProperties.PROPERTY_UID_STATE
            });

            // Sets the autonomous property list to just the predecessor ID property, whose values
            // are filled in SetAdditionalInformation.
            AutonomousPropertyIDs = new List<Guid>() { IDS_METAPROP_GUID };
        }

        
        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.MRO_TASK_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.IConcatenatedTask";
        }

        /// <summary>
        /// Fills the predecessor ID property on outgoing content. Null content, or content that
        /// cannot be resolved to an IConcatenatedTask, is left unchanged.
        /// </summary>
        public override void SetAdditionalInformation(CYVIVEX.Service.DTO.V240.CyvivexContent content, CYVIVEX.Content.ACM.Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            if (content != null)
            {
                // Prefers the object the content was built from, and loads it by UID from the data
                // factory only when that object is not a concatenated task.
                var concatenatedTask = content.OriginContent as IConcatenatedTask;
                if (concatenatedTask == null)
                {
                    concatenatedTask = Environment.CYVIVEXDataFactory().ContentObject(content.UID) as IConcatenatedTask;
                }

                if (concatenatedTask != null)
                {
                    foreach (var propertyValue in content.PropertyValues)
                    {
                        // Only GUID property values carrying the predecessor ID property are
                        // rewritten; other values keep what they have.
                        if (propertyValue.MetaPropertyID == IDS_METAPROP_GUID && propertyValue is GuidPropertyValue)
                        {
                            GuidPropertyValue value = (GuidPropertyValue)propertyValue;
                            List<Guid?> uids = new List<Guid?>();

                            // Predecessors are collected in the order the task returns them, and
                            // IndexValues receives them in that order.
                            foreach (var preTask in concatenatedTask.Predecessors())
                            {
                                uids.Add(preTask.UID);
                            }

                            // Assigning a new array replaces any previous IDs, so a task without
                            // predecessors ends up with an empty list.
                            value.IndexValues = uids.ToArray();
                            // The version info string is built from a sorted copy, so the same
                            // predecessors in a different order give the same string.
                            content.AddAdditionalVersionInfo(propertyValue.MetaPropertyID, ConvertToString(uids));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a single string from the UIDs: null entries are dropped, the rest are sorted as
        /// strings and concatenated with no separator. For predecessors B then A, the result is A's
        /// text directly followed by B's.
        /// </summary>
        private string ConvertToString(List<Guid?> uids)
        {
            // A null or empty list skips to the empty string below. A list holding only null
            // entries reaches the join with nothing to add and also yields an empty string.
            if (uids != null && uids.Count > 0)
            {
                var uidList = new List<string>();
                foreach (Guid? uid in uids)
                {
                    if (uid.HasValue)
                        uidList.Add(uid.Value.ToString());
                }
                uidList.Sort(); //to ensure reproducible results
                return String.Join("", uidList.ToArray());
            }
            return "";
        }
    }

    public class MROWorkpackageClassification : JobClassification
    {
        public MROWorkpackageClassification(CYVIVEXEnvironment environment)
            : base(GuidUtility.MRO_WORKPACKAGE_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_WORKPACKAGE";
            CodedDescription = "Workpackge Classification Object";
        }

        /// <summary>
        /// The parent is the task owner classification, unlike the task classifications above,
        /// which use the MRO task classification.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.TASK_OWNER_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.IWorkPackage";
        }
    }

    public class HasAlternativeTaskOwnersClassifications : JobClassification
    {
        public HasAlternativeTaskOwnersClassifications(CYVIVEXEnvironment environment)
            : base(GuidUtility.ALT_TASK_OWNER_CLASSIFICATION, environment)
        {
            CodedName = "MROCLS_ALTERNATIVE_TASK_OWNERS";
            CodedDescription = "Alternative Taskowners Classification Object";
        }

        /// <summary>
        /// Appends the interface's full name to whatever the base class reports, so the interface
        /// is added rather than replacing inherited ones. With a base result of X, it returns X, a
        /// comma, a space and the interface name.
        /// </summary>
        public override string InheritanceString(string prefix)
        {
            string interfaceType = typeof(IHasAlternativeTaskOwners).FullName;
            string baseInheritance = base.InheritanceString(prefix);
            // A null or empty base result returns the interface name alone, so no leading
            // separator appears.
            if(string.IsNullOrEmpty(baseInheritance))
            {
                return interfaceType;
            }
            return baseInheritance + ", " + interfaceType;
        }
    }

    /// <summary>
    /// Classification for grouped tasks: it defines the not-necessary flag and group limit as meta
    /// properties and holds sibling task UIDs in an autonomous ID property.
    /// </summary>
    public class MROGroupedTaskClassification : AutonomousClassification
    {
        public static string SIBLING_IDS_PROPERTY_NAME = "SIBLING_IDS";
        public static Guid IDS_METAPROP_GUID = new Guid("36C6C70F-F834-4D4A-B4B9-7B322089EC4B");

        public static string NOT_NECESSARY_PROPERTY_NAME = "NOT_NECESSARY";
        public static Guid NOT_NECESSARY_PROPERTY_UID = System.Guid.Parse("a6e9bd18-0d6f-4bcd-9731-b1e86d1ecd74");

        public static string GROUP_LIMIT_PROPERTY_NAME = "GROUP_LIMIT";
        public static Guid GROUP_LIMIT_PROPERTY_UID = System.Guid.Parse("25d49126-1dd1-48e9-b0c8-a23ae176e4b2");

        public MROGroupedTaskClassification(CYVIVEXEnvironment environment) : base(GuidUtility.MRO_GROUPED_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_GROUPED_TASK";
            CodedNamespace = "MRO.Classification";
            CodedDescription = "Grouped task classification object";

            DefineMetaProperties(new List<Guid>()
            {
                NOT_NECESSARY_PROPERTY_UID ,
                GROUP_LIMIT_PROPERTY_UID
            });

            // The sibling ID property is autonomous; SetAdditionalInformation below fills it on
            // outgoing content.
            AutonomousPropertyIDs = new List<Guid>() { IDS_METAPROP_GUID };
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.MRO_TASK_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override string InheritanceString(string prefix)
        {
            return typeof(IGroupedTask).FullName;
        }

        /// <summary>
        /// Works like the sequential classification's version, but takes sibling UIDs from the
        /// grouped task manager, keeps the manager's order without sorting, and records no
        /// additional version info.
        /// </summary>
        public override void SetAdditionalInformation(CYVIVEX.Service.DTO.V240.CyvivexContent content, CYVIVEX.Content.ACM.Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            if (content != null)
            {
                // Uses the origin object when it is a grouped task, otherwise loads the content
                // object by UID; if neither is an IGroupedTask, nothing is changed.
                var groupedTask = content.OriginContent as IGroupedTask;
                if (groupedTask == null)
                {
                    groupedTask = Environment.CYVIVEXDataFactory().ContentObject(content.UID) as IGroupedTask;
                }

                if (groupedTask != null)
                {
                    foreach (var propertyValue in content.PropertyValues)
                    {
                        if (propertyValue.MetaPropertyID == IDS_METAPROP_GUID && propertyValue is GuidPropertyValue)
                        {
                            GuidPropertyValue value = (GuidPropertyValue)propertyValue;
                            List<Guid?> uids = new List<Guid?>();

                            // If no manager instance is available, the loop is skipped and the
                            // property is set to an empty array below.
                            GroupedTaskManager groupedTaskManager = GroupedTaskManager.Instance();
                            if (groupedTaskManager != null)
                            {
                                foreach (var task in groupedTaskManager.GetSiblings(groupedTask))
                                {
                                    // GetSiblings already leaves the task itself out; this check
                                    // keeps it out whatever the manager returns.
                                    if (task.UID != groupedTask.UID)
                                    {
                                        // Duplicate UIDs from the manager are kept once, at their
                                        // first position.
                                        if (uids.Contains(task.UID) == false)
                                        {
                                            uids.Add(task.UID);
                                        }
                                    }
                                }
                            }

                            // Replaces any existing sibling IDs with the filtered list.
                            value.IndexValues = uids.ToArray();
                        }
                    }
                }
            }
        }
    }
}
