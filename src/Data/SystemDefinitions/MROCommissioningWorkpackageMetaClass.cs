/*
 * Defines the commissioning-workpackage meta class, which sits below the workpackage meta class
 * rather than in the task branch. The constructor sets identity, names and module id, registers an
 * empty property list and attaches one classification id. Inheritance and ClassType then report
 * the parent and the MRO type.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROCommissioningWorkpackageMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.COMMISSIONING_WORKPACKAGE_UID;
        public static System.Guid MROCLS_COMMISSIONINGWORKPACKAGE_UID = GuidUtility.COMMISSIONING_WORKPACKAGE_CLASSIFICATION_UID;

        const string NAME = "COMMISSIONING_WORKPACKAGE";
        const string NAMESPACE = "System.MRO.Commissioning";
        const string DESCRIPTION = "MRO commissioning workpackages";

        #region Constructor
        /// <summary>
        /// Holds the workpackage meta class given to the constructor. The Inheritance getter
        /// returns it unchanged, and the setter throws, so the parent cannot be replaced through
        /// that property.
        /// </summary>
        private MROWorkpackageMetaClass _parent = null;

        public MROCommissioningWorkpackageMetaClass(CYVIVEXEnvironment environment, MROWorkpackageMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            CYVIVEXClassList<MetaProperty> newProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(newProps);

            List<Guid> classifications = new List<Guid>
            {
                MROCLS_COMMISSIONINGWORKPACKAGE_UID,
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
            // Assignments to ClassType are ignored; the getter always returns MRO.
            set
            {
            }
        }

    }
}
