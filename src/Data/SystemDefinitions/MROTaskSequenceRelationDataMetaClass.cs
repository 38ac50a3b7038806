/*
 * Defines the meta class for task-to-task sequence relation data. It derives from the
 * environment's system RELATION_DATA meta class rather than from the MRO chain. It reports the
 * RELATION_DATA class type and returns RelationData from both runtime type methods. Unlike the
 * other MRO meta classes, it sets no module id and no classifications.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROTaskSequenceRelationDataMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// Parsed once, during static initialisation of the type.
        /// </summary>
        public static System.Guid UID = System.Guid.Parse(@"038BBE56-26FB-4223-9399-EE1AC627A0C2");

        const string NAME = "SYSREL_TASK_SEQUENCE";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "Task to task relation data";

        #region Constructor

        public MROTaskSequenceRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            
            CYVIVEXClassList<MetaProperty> newProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(newProps);
        }
        #endregion

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.RELATION_DATA); }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return (MetaClassTypes.RELATION_DATA);
            }
            set
            {
            }
        }

        public override Type GetRuntimeType()
        {
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(RelationData);
        }
    }
}
