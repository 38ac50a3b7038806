/*
 * Provides the shared base for MRO job classifications, which register in the MRO.Classification
 * namespace with meta properties taken from an overridable list. Also declares the project and
 * project information classifications, where project information carries planned and actual start
 * and finish properties and serves as the project classification's parent.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO
{
	public abstract class JobClassification : SystemClassification
	{
		public JobClassification(Guid uid, CYVIVEXEnvironment environment) : base(uid, environment)
		{
            CodedNamespace = "MRO.Classification";
            // GetPropertyIDs is virtual and called here, so an override runs before the derived
            // constructor's body; derived classes set CodedName only after this registration.
            DefineMetaProperties(GetPropertyIDs());
		}

        /// <summary>
        /// The default job properties are tech status, then weight; overrides call this method and
        /// append to the returned list.
        /// </summary>
        protected virtual List<Guid> GetPropertyIDs()
        {
            return new List<Guid>() { MROClassificationMetaProperties.PROPERTY_UID_TECH_STATUS, MROClassificationMetaProperties.PROPERTY_UID_WEIGHT };
        }
    }	

    public class ProjectClassification : SystemClassification
    {
        public ProjectClassification(CYVIVEXEnvironment environment) : base(GuidUtility.PROJECT_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_PROJECT";
            CodedNamespace = "MRO.Classification";
            CodedDescription = "Project  Classification Object";
        }

        public override CYVIVEX.Kernel.MetaClass Inheritance
        {
            get
            {
                // The parent is the project information classification, resolved by its UID
                // through the data factory on each read.
                return Environment.CYVIVEXDataFactory().MetaClass(GuidUtility.PROJECTINFO_CLASSIFICATION_UID);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }

    public class ProjectInformationClassification : SystemClassification
    {
        public ProjectInformationClassification(CYVIVEXEnvironment environment) : base(GuidUtility.PROJECTINFO_CLASSIFICATION_UID, environment)
        {
            CodedName = "MROCLS_PROJECTINFORMATION";
            CodedNamespace = "MRO.Classification";
            CodedDescription = "Project Information Classification Object";

            DefineMetaProperties(new List<Guid>()
                {
                    MROClassificationMetaProperties.PROPERTY_UID_PLANNED_START,
                    MROClassificationMetaProperties.PROPERTY_UID_PLANNED_FINISH,
                    MROClassificationMetaProperties.PROPERTY_UID_STARTED,
                    MROClassificationMetaProperties.PROPERTY_UID_FINISHED,
                });
        }
    }

}
