/*
 * Defines the MRO root meta class at the top of the MRO meta class chain, identified by a fixed
 * parsed GUID and tagged with the MRO module id. Unlike its descendants it takes no parent.
 * Inheritance instead asks the environment for the system CONTENT meta class on each read.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = System.Guid.Parse(@"CCA6871E-CC66-4F77-9DA5-16703F8415CD");
        const string NAME = "MRO";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "MRO root class";

        #region Constructor

        public MROMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            CYVIVEXClassList<MetaProperty> newProps = new CYVIVEXClassList<MetaProperty>();
            // Registers an empty property list.
            DefineMetaProperties(newProps);
        }
        #endregion

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.CONTENT); }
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
