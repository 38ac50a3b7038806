/*
 * Defines the task-owner meta class, a sibling of the task and workpackage meta classes under the
 * job meta class. TaskOwner.SystemMetaClass in Job.cs matches it through TASKOWNER_UID. Its
 * constructor registers the ORGA_STATUS property id and the task owner classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROTaskOwnerMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.TASKOWNER_UID;
        public static System.Guid MROCLS_MRO_TASKOWNER_UID = GuidUtility.TASK_OWNER_CLASSIFICATION_UID;

        const string NAME = "TASKOWNER";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "MRO task owner objects";

        #region Constructor
        /// <summary>
        /// The job meta class from the constructor. Inheritance returns it and rejects assignment
        /// by throwing NotImplementedException.
        /// </summary>
        private MROJobMetaClass _parent = null;

        public MROTaskOwnerMetaClass(CYVIVEXEnvironment environment, MROJobMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            List<Guid> propsNotInherited = new List<Guid>();
            // TaskOwner.OrgaStatus in Job.cs reads a property named NameUtility.ORGA_STATUS and
            // throws when that property is missing.
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_ORGA_STATUS);
            DefineMetaProperties(propsNotInherited);

            List<Guid> classifications = new List<Guid>
            {
                MROCLS_MRO_TASKOWNER_UID,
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
