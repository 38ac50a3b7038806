/*
 * Defines the commissioning-info meta class. It is a child of the task meta class handed in at
 * construction, carries the MRO module id and reports the MRO class type. It registers an empty
 * property list and attaches no classification.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROCommissioningInfoMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.COMMISSIONING_INFO_UID;

        const string NAME = "COMMISSIONING_INFO";
        const string NAMESPACE = "System.MRO.Commissioning";
        const string DESCRIPTION = "MRO commissioning info objects";

        #region Constructor
        /// <summary>
        /// Set only by the constructor and returned by Inheritance, so a null argument leaves this
        /// meta class with no base.
        /// </summary>
        private MROTaskMetaClass _parent = null;

        public MROCommissioningInfoMetaClass(CYVIVEXEnvironment environment, MROTaskMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            CYVIVEXClassList<MetaProperty> newProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(newProps);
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
