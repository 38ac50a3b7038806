/*
 * Defines the task owner classification as a job classification that adds organisational status
 * and progress properties to those of its base. It reports the update-on-child-changed
 * classification as its parent meta class. Its inheritance string appends the task owner interface
 * to whatever the base class returns.
 */
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public class TaskOwnerClassification : JobClassification
    {
        public TaskOwnerClassification(CYVIVEXEnvironment environment)
            : base(GuidUtility.TASK_OWNER_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_TASKOWNER";
            CodedDescription = "Taskowner Classification Object";
        }

        protected override List<System.Guid> GetPropertyIDs()
        {
            var baseIds = base.GetPropertyIDs();

            baseIds.Add(MROClassificationMetaProperties.PROPERTY_UID_ORGA_STATUS);
            baseIds.Add(MROClassificationMetaProperties.PROPERTY_UID_PROGRESS);

            return baseIds;
        }

        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(UpdateOnChildChangedClassification.GUID);
            }
            set { throw new System.NotSupportedException(); }
        }

        public override string InheritanceString(string prefix)
        {
            string fullTypePath = "CYVIVEX.MRO.ITaskOwner";

            string baseInheritance = base.InheritanceString(prefix);

            // A null or empty base result leaves the owner interface on its own; otherwise it
            // joins the base list after a comma and space, so "X" becomes "X,
            // CYVIVEX.MRO.ITaskOwner".
            return string.IsNullOrEmpty(baseInheritance) ? fullTypePath : baseInheritance + ", " + fullTypePath;
        }
    }
}
