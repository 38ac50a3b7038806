/*
 * Defines the commissioning-task meta class, which derives from the task meta class passed in and
 * belongs to the MRO module. The constructor sets identity and names, records the parent, passes
 * one property id to DefineMetaProperties and attaches the commissioning check classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROCommissioningTaskMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.COMMISSIONING_TASK_UID;
        /// <summary>
        /// Classification id attached by the constructor; it is public static, so it can be read
        /// without an instance.
        /// </summary>
        public static System.Guid MROCLS_MRO_COMMISSIONING_TASK_UID = GuidUtility.COMMISSIONING_CHECK_CLASSIFICATION_UID;

        const string NAME = "COMMISSIONING_TASK";
        const string NAMESPACE = "System.MRO.Commissioning";
        const string DESCRIPTION = "MRO commissioning tasks";

        #region Constructor
        /// <summary>
        /// Returned by Inheritance. The task meta class is a constructor argument, so it must be
        /// built before this one.
        /// </summary>
        private MROTaskMetaClass _parent = null;

        public MROCommissioningTaskMetaClass(CYVIVEXEnvironment environment, MROTaskMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            List<Guid> propsNotInherited = new List<Guid>();
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_NOTAPPLICABLE);
            DefineMetaProperties(propsNotInherited);

            List<Guid> classifications = new List<Guid>
            {
                MROCLS_MRO_COMMISSIONING_TASK_UID,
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
