/*
 * Defines the workpackage meta class, a child of the job meta class and the parent passed to the
 * commissioning-workpackage meta class. The constructor sets identity, names and module id, passes
 * the ORGA_STATUS property id to DefineMetaProperties and attaches the MRO workpackage
 * classification. Inheritance returns the stored job meta class.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROWorkpackageMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.WORKPACKAGE_UID;
        public static System.Guid MROCLS_MRO_WORKPACKAGE_UID = GuidUtility.MRO_WORKPACKAGE_CLASSIFICATION_UID;

        const string NAME = "WORKPACKAGE";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "MRO workpackages";

        #region Constructor
        /// <summary>
        /// Only the constructor assigns it, and it must be non-null for Inheritance to report a
        /// base class.
        /// </summary>
        private MROJobMetaClass _parent = null;

        public MROWorkpackageMetaClass(CYVIVEXEnvironment environment, MROJobMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            List<Guid> propsNotInherited = new List<Guid>();
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_ORGA_STATUS);
            DefineMetaProperties(propsNotInherited);

            List<Guid> classifications = new List<Guid>
            {
                MROCLS_MRO_WORKPACKAGE_UID,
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
                // Assignments to ClassType are ignored; reads always yield MRO.
                return (MetaClassTypes.MRO);
            }
            set
            {
            }
        }
    }
}
