/*
 * Defines the task meta class. It is a child of the job meta class and the parent of the progress,
 * commissioning-task and commissioning-info meta classes. The constructor sets identity, names and
 * module id, registers an empty property list and attaches the MRO task classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROTaskMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.TASK_UID;
        /// <summary>
        /// Classification id attached in the constructor; public static, so it can be read without
        /// an instance.
        /// </summary>
        public static System.Guid MROCLS_MRO_TASK_UID = GuidUtility.MRO_TASK_CLASSIFICATION_UID;

        const string NAME = "TASK";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "MRO tasks";

        #region Constructor
        /// <summary>
        /// The job meta class passed to the constructor and returned by Inheritance, so the job
        /// meta class must be constructed earlier.
        /// </summary>
        private MROJobMetaClass _parent = null;

        public MROTaskMetaClass(CYVIVEXEnvironment environment, MROJobMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            CYVIVEXClassList<MetaProperty> newProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(newProps);

            List<Guid> classifications = new List<Guid>
            {
                MROCLS_MRO_TASK_UID,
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
