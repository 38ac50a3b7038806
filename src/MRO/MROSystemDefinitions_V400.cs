using System;
using CYVIVEX.Data;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using CYVIVEX.MRO.Commissioning;
using CYVIVEX.MRO.Classification;
using Strings = CYVIVEX.Kernel.SystemStrings;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Internal, so only code in this assembly can create or call these definitions.
    /// </summary>
    internal class MROSystemDefinitions_V400 : SystemDefinitionsBase
    {
        #region System Constrain
        /// <summary>
        /// Exposed through the Version override below.
        /// </summary>
        public static Version VERSION = new Version(4, 0, 0, 5);
        /// <summary>
        /// UID of the REF_TASKOWNER reference. MROMetaProperties passes it to the TASK_OWNER
        /// property, and DefineSystemReferences creates the reference under it, so both sides
        /// depend on this one value.
        /// </summary>
        public static Guid REF_UID_REF_TASKOWNER = new Guid("751a5b18-886a-4525-83f8-9355d5aefd69");

        public override Version Version => VERSION;
        #endregion

        #region System Classifications
        /// <summary>
        /// Returns a new list of classification instances on each call. They are grouped as general
        /// task, MRO, task owner, MRO task kinds, workpackages and commissioning information.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaClass> classifications = new CYVIVEXClassList<MetaClass>();
            classifications.Add(new TaskClassification(environment));

            //MRO Classifications

            classifications.Add(new MROTaskClassification(environment));
            classifications.Add(new MROWorkpackageClassification(environment));
            classifications.Add(new ProjectInformationClassification(environment));
            classifications.Add(new ProjectClassification(environment));
            //Task Object Classifications
            classifications.Add(new TaskOwnerClassification(environment));

            //MRO Tasks
            classifications.Add(new MROCheckTaskClassification(environment));
            classifications.Add(new MROInspectionTaskClassification(environment));
            classifications.Add(new MROMeasurementTaskClassification(environment));
            classifications.Add(new MROProgressTaskClassification(environment));
            classifications.Add(new MROConfigureTaskClassification(environment));
            classifications.Add(new MROOptionalClassification(environment));
            classifications.Add(new HasAlternativeTaskOwnersClassifications(environment));
            classifications.Add(new MROSequentialTaskClassification(environment));
            classifications.Add(new MROGroupedTaskClassification(environment));

            //MRO Workpackages
            classifications.Add(new WorkPackageClassification(environment));
            classifications.Add(new CommissioningWorkPackageClassification(environment));

            //Information Classification
            classifications.Add(new CommissioningCheckClassification(environment));
            classifications.Add(new CommissioningInfoClassification(environment));
            return classifications;
        }
        #endregion
        #region MetaClasses
        /// <summary>
        /// Each class after MROMetaClass is constructed with a class built before it, so creation
        /// must follow this order: the root, then the job class, then task owner, workpackage and
        /// task, then the progress and commissioning classes built on task or workpackage. The
        /// sequence relation data class takes no other class.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> DefineSystemMetaClasses(CYVIVEXEnvironment environment)
        {
            //MetaClass & Relationaldata
            MROMetaClass mroMetaClass = new MROMetaClass(environment);
            MROJobMetaClass mroJobClass = new MROJobMetaClass(environment, mroMetaClass);

            MROTaskOwnerMetaClass mroTaskOwnerClass = new MROTaskOwnerMetaClass(environment, mroJobClass);
            MROWorkpackageMetaClass mroWorkpackageClass = new MROWorkpackageMetaClass(environment, mroJobClass);
            MROTaskMetaClass mroTaskClass = new MROTaskMetaClass(environment, mroJobClass);

            MROProgressTaskMetaClass mroProgressTaskClass = new MROProgressTaskMetaClass(environment, mroTaskClass);
            MROCommissioningWorkpackageMetaClass mroCommissioningWorkpackageClass = new MROCommissioningWorkpackageMetaClass(environment, mroWorkpackageClass);
            MROCommissioningTaskMetaClass mroCommissioningTaskClass = new MROCommissioningTaskMetaClass(environment, mroTaskClass);
            MROCommissioningInfoMetaClass mroCommissioningInfoClass = new MROCommissioningInfoMetaClass(environment, mroTaskClass);
            MROTaskSequenceRelationDataMetaClass mroTaskSequenceRelationDataClass = new MROTaskSequenceRelationDataMetaClass(environment);

            // The list order differs from the construction order; all ten built classes are
            // returned.
            CYVIVEXClassList<MetaClass> metaClasses = new CYVIVEXClassList<MetaClass>();
            metaClasses.Add(mroMetaClass);
            metaClasses.Add(mroJobClass);
            metaClasses.Add(mroWorkpackageClass);
            metaClasses.Add(mroTaskOwnerClass);
            metaClasses.Add(mroTaskClass);
            metaClasses.Add(mroProgressTaskClass);
            metaClasses.Add(mroCommissioningTaskClass);
            metaClasses.Add(mroCommissioningInfoClass);
            metaClasses.Add(mroCommissioningWorkpackageClass);
            metaClasses.Add(mroTaskSequenceRelationDataClass);
            return metaClasses;
        }
        #endregion
        #region MetaProperties
        public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
            // The core MRO properties are added before the classification properties, and
            // AddRangeUnique combines both sets into one list.
            metaProperties.AddRangeUnique(MROMetaProperties.DefineSystemMetaProperties(environment));
            metaProperties.AddRangeUnique(MROClassificationMetaProperties.DefineSystemMetaProperties(environment));
            return metaProperties;
        }
        #endregion
        #region System Selective Lists
        public override CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<SelectiveList> selectiveLists = new CYVIVEXClassList<SelectiveList>();
            // KNOWN LISTS
            SystemSelectiveList sllState = new SystemSelectiveList(environment, typeof(TaskState));
            sllState.SetUID(GuidUtility.MRO_SEQUENTIAL_STATE_SELLIST_UID);
            selectiveLists.Add(sllState);
            return selectiveLists;
        }
        #endregion
        #region System Runtypes
        /// <summary>
        /// Maps a meta class to the full name of its runtime type by comparing UIDs in order, and
        /// the first match wins. Both workpackage UIDs map to WorkPackage, and the task and
        /// commissioning info UIDs both map to Task. For example, a class with
        /// COMMISSIONING_TASK_UID fails the first four checks and yields the full name of
        /// CommissioningTask.
        /// </summary>
        public override string SystemRuntypeName(MetaClass metaClass)
        {
            //MRO Classes
            if (metaClass != null)
            {
                if (metaClass.UID.Equals(GuidUtility.JOB_UID))
                {
                    return typeof(Job).FullName;
                }
                else
                {
                    if (metaClass.UID.Equals(GuidUtility.TASKOWNER_UID))
                    {
                        return typeof(TaskOwner).FullName;
                    }
                    else
                    {
                        if (metaClass.UID.Equals(GuidUtility.WORKPACKAGE_UID) ||
                            metaClass.UID.Equals(GuidUtility.COMMISSIONING_WORKPACKAGE_UID))
                        {
                            return typeof(WorkPackage).FullName;
                        }
                        else
                        {
                            if (metaClass.UID.Equals(GuidUtility.TASK_UID) ||
                                metaClass.UID.Equals(GuidUtility.COMMISSIONING_INFO_UID))
                            {
                                return typeof(Task).FullName;
                            }
                            else
                            {
                                if (metaClass.UID.Equals(GuidUtility.COMMISSIONING_TASK_UID))
                                {
                                    return typeof(CommissioningTask).FullName;
                                }
                                else
                                {
                                    if (metaClass.UID.Equals(GuidUtility.PROGRESS_TASK_UID))
                                    {
                                        return typeof(ProgressReportingTask).FullName;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A null meta class, or one whose UID matches none of the checks, gets null.
            return null;
        }
        #endregion
        #region System References
        /// <summary>
        /// Runs three updates in a fixed order: the task sequence relationship, then the plugin
        /// record, then the task owner reference.
        /// </summary>
        public override void UpdateSystemContent(CYVIVEXEnvironment environment)
        {
            DefineMROModuleRelationship_Task2Task(environment);
            UpdateModuleDefinition(environment);
            DefineSystemReferences(environment);
        }

        protected void UpdateModuleDefinition(CYVIVEXEnvironment environment)
        {
            // Uses GetOrCreateInstance with the plugin ID, so repeated runs update the same plugin
            // object.
            BaseClass mroPlugin = environment.GetSystemMetaClass(SystemObjects.SYSCLS_PLUGIN).GetOrCreateInstance(MROPlugin.ID);
            mroPlugin.Name = "MRO";
            mroPlugin.Namespace = "MRO";
            // The description is set only for languages the LanguageManager knows, and German and
            // English get the same text.
            if (environment.LanguageManager.TryGetLanguageIndex("de", out int de))
                mroPlugin.SetInternationalDescription(de, "CYVIVEX Maintenance Repair Overhaul (MRO) Plugin. (C) Fentalin GmbH");
            if (environment.LanguageManager.TryGetLanguageIndex("en", out int en))
                mroPlugin.SetInternationalDescription(en, "CYVIVEX Maintenance Repair Overhaul (MRO) Plugin. (C) Fentalin GmbH");
            mroPlugin.Save();
        }

        protected Relationship DefineMROModuleRelationship_Task2Task(CYVIVEXEnvironment environment)
        {
            MROTaskMetaClass mroTaskClass = null;
            // If either lookup fails, its variable stays null, and that null is what gets written
            // into the relationship below.
            if (environment.TryGetSystemObject(MROTaskMetaClass.UID, out BaseClass obj))
                mroTaskClass = obj as MROTaskMetaClass;

            MROTaskSequenceRelationDataMetaClass mroTaskSequenceRelationDataClass = null;
            if (environment.TryGetSystemObject(MROTaskSequenceRelationDataMetaClass.UID, out obj))
                mroTaskSequenceRelationDataClass = obj as MROTaskSequenceRelationDataMetaClass;

            MetaClass relMetaClass = environment.GetSystemMetaClass(SystemObjects.SYSCLS_RELATIONSHIP);
            // The fixed UID makes GetOrCreateInstance return the same relationship on every run,
            // so its name, classes and relation data class are rewritten on one object.
            Relationship rel_task_task = relMetaClass.GetOrCreateInstance(new Guid("17A91DE3-26D0-4A7C-8AD7-23660DECD40D")) as Relationship;
            rel_task_task.Name = "SYSREL_TASK_SEQUENCE";
            rel_task_task.Description = "Task <-> Task";
            // Source and target are both the MRO task class, so the relationship links a task to a
            // task. The relation data class attaches MROTaskSequenceRelationDataMetaClass data to
            // each link.
            rel_task_task[Strings.META_SOURCE_CLASS_ID].SetValue(mroTaskClass);
            rel_task_task[Strings.META_TARGET_CLASS_ID].SetValue(mroTaskClass);
            rel_task_task[Strings.RELMC_PROPERTY_RELDATACLASSID].SetValue(mroTaskSequenceRelationDataClass);
            rel_task_task.Save();
            // The relationship is returned to the caller, but UpdateSystemContent ignores it.
            return rel_task_task;
        }

        protected void DefineSystemReferences(CYVIVEXEnvironment environment)
        {

            //REF to Task Owner
            //########################################################
            Reference ref_taskOwner = environment.GetSystemMetaClass(SystemObjects.SYSCLS_REFERENCE).GetOrCreateInstance(REF_UID_REF_TASKOWNER) as Reference;
            // This reference lives under REF_UID_REF_TASKOWNER, the UID the TASK_OWNER property
            // refers to.
            ref_taskOwner.Name = "REF_TASKOWNER";
            // The UID of the task owner system class becomes this reference's meta source object.
            environment.TryGetSystemObjectUID(SystemObjects.SYSCLS_MRO_TASK_OWNER, out Guid taskOwner);
            ref_taskOwner.TrySetValue<Guid?>(SystemStrings.REF_PROPERTY_META_SOURCE_OBJECT, taskOwner);
            ref_taskOwner.Save();
        }
        #endregion
    }
}
