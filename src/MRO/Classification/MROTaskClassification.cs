/*
 * Defines the MRO task classification: a job classification under its own GUID that adds one
 * property to the base property list and reports the general task classification as its fixed
 * parent meta class. Its inheritance string names only the task interface and ignores any base
 * contribution.
 */
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.MRO.Classification
{
    public class MROTaskClassification : JobClassification
    {
        public MROTaskClassification(CYVIVEXEnvironment environment)
            : base(GuidUtility.MRO_TASK_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_MRO_TASK";
            CodedDescription = "Task Classification Object";
        }

        protected override List<System.Guid> GetPropertyIDs()
        {
            var baseIds = base.GetPropertyIDs();

            baseIds.Add(MROClassificationMetaProperties.PROPERTY_UID_VALUE_UNDEFINED);

            return baseIds;
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.TASK_CLASSIFICATION_UID);
            }
            // The getter fixes the parent, so any assignment throws.
            set { throw new System.NotSupportedException(); }
        }

        public override string InheritanceString(string prefix)
        {
            return "CYVIVEX.MRO.ITask";
        }
    }
}
