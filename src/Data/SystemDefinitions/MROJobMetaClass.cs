/*
 * Defines the job meta class, placed directly below the MRO root meta class. The task, task owner
 * and workpackage meta classes take it as their parent. Its constructor passes eight scheduling
 * and status property ids to DefineMetaProperties. Job.SystemMetaClass in Job.cs looks this class
 * up by the same JOB_UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MROJobMetaClass : SystemDesignMetaClass
    {
        public static System.Guid UID = GuidUtility.JOB_UID;
        const string NAME = "JOB";
        const string NAMESPACE = "System.MRO";
        const string DESCRIPTION = "MRO job objects";

        #region Constructor
        /// <summary>
        /// The MRO root meta class, returned by Inheritance. It is a constructor argument, so it
        /// has to be constructed first.
        /// </summary>
        private MROMetaClass _parent = null;

        public MROJobMetaClass(CYVIVEXEnvironment environment, MROMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            SetModuleId(GuidUtility.MRO_MODULE_UID);

            // Ids for weight, owner, start and end dates, progress and technical status. They are
            // handed over as Guid ids here, while the root class passes a MetaProperty list.
            List<Guid> propsNotInherited = new List<Guid>();
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_WEIGHT);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_TASK_OWNER);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_FINISHED);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_PROGRESS);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_STARTED);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_PLANNED_END);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_TECH_STATUS);
            propsNotInherited.Add(MROMetaProperties.PROPERTY_UID_PLANNED_START);
            DefineMetaProperties(propsNotInherited);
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
                return(MetaClassTypes.MRO);
            }
            set
            {
            }
        }

    }
}
