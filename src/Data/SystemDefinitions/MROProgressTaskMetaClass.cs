/*
 * Defines the progress-task meta class, a child of the task meta class. ProgressReportingTask in
 * Job.cs finds it through the shared PROGRESS_TASK_UID. The constructor passes the value and
 * previous-value property ids to DefineMetaProperties and attaches the progress task
 * classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROProgressTaskMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.PROGRESS_TASK_UID;
        public static System.Guid MROCLS_MRO_PROGRESS_TASK_UID = GuidUtility.MRO_PROGRESS_TASK_CLASSIFICATION_UID;

        const string NAME = "PROGRESS_TASK";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "MRO progress reporting tasks";

        #region Constructor
        /// <summary>
        /// The task meta class given to the constructor and returned by Inheritance. The task meta
        /// class therefore has to be built before this one.
        /// </summary>
        private MROTaskMetaClass _parent = null;

        public MROProgressTaskMetaClass(CYVIVEXEnvironment environment, MROTaskMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            List<Guid> propsNotInherited = new List<Guid>();
            // ProgressReportingTask.VALUE reads and writes a property named NameUtility.VALUE, and
            // returns 0 when that property is absent.
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_VALUE);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_PREVIOUSVALUE);
            DefineMetaProperties(propsNotInherited);

            List<Guid> classifications = new List<Guid>
            {
                MROCLS_MRO_PROGRESS_TASK_UID,
            };
            DefineClassifications(classifications);
        }
        #endregion

        public override MetaClass Inheritance
        {
            get { return _parent; }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return (MetaClassTypes.MRO);
            }
            set
            {
            }
        }

    }
}
