/*
 * Provides the runtime classes for MRO jobs, progress reporting tasks and task owners. Each one
 * finds its meta class in the environment's data factory by a fixed GuidUtility id. Property
 * accessors read and write named values through TryGetPropertyValue and TrySetPropertyValue, and
 * most getters throw NotImplementedException naming the property when the value cannot be read.
 * Most uppercase properties forward to virtual camel-case ones, so overriding the camel-case
 * member changes both. A job points to its owner through a link, and TaskOwner finds its children
 * by searching for objects that reference it through that same link name.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Class for MRO jobs.
    /// </summary>
    public class Job : ContentClass, ITaskItem, ITaskChild, IJob
    {
        /// <summary>
        /// Meta class of the system unit.
        /// </summary>
        /// <param name="environment">The system environment.</param>
        /// <returns>The system meta class.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Returns null for a null environment. Otherwise it asks the data factory for the meta
            // class registered under JOB_UID, the same id MROJobMetaClass uses.
            return (environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(GuidUtility.JOB_UID));
        }

        /// <summary>
        /// Always false here; it is virtual, so derived classes may override it.
        /// </summary>
        public virtual bool Locked()
        {
            return false;
        }

        #region ITaskItem Members

        /// <summary>
        /// Alias of Started: both reading and writing go through the virtual Started property.
        /// </summary>
        public virtual DateTime STARTED
        {
            get { return Started; }
            set { Started = value; }
        }

        public virtual DateTime Started
        {
            get
            {
                DateTime result;
                // For example, a job with no readable STARTED value throws here, with
                // NameUtility.STARTED as the message, instead of returning DateTime.MinValue.
                if (TryGetPropertyValue(NameUtility.STARTED, out result)) return result;
                throw new NotImplementedException(NameUtility.STARTED);
            }
            set
            {
                TrySetPropertyValue(NameUtility.STARTED, value);
            }
        }

        public virtual DateTime FINISHED
        {
            get { return Finished; }
            set { Finished = value; }
        }

        public virtual DateTime Finished
        {
            get
            {
                DateTime result;
                if (TryGetPropertyValue(NameUtility.FINISHED, out result)) return result;
                throw new NotImplementedException(NameUtility.FINISHED);
            }
            set
            {
                TrySetPropertyValue(NameUtility.FINISHED, value);
            }
        }

        public virtual DateTime PLANNED_START
        {
            get { return PlannedStart; }
            set { PlannedStart = value; }
        }

        public virtual DateTime PlannedStart
        {
            get
            {
                DateTime result;
                if (TryGetPropertyValue(NameUtility.PLANNED_START, out result)) return result;
                throw new NotImplementedException(NameUtility.PLANNED_START);
            }
            set
            {
                TrySetPropertyValue(NameUtility.PLANNED_START, value);
            }
        }

        /// <summary>
        /// Named PLANNED_FINISH but forwards to PlannedEnd, which stores the value under
        /// NameUtility.PLANNED_FINISH.
        /// </summary>
        public virtual DateTime PLANNED_FINISH
        {
            get { return PlannedEnd; }
            set { PlannedEnd = value; }
        }

        public virtual DateTime PlannedEnd
        {
            get
            {
                DateTime result;
                if (TryGetPropertyValue(NameUtility.PLANNED_FINISH, out result)) return result;
                throw new NotImplementedException(NameUtility.PLANNED_FINISH);
            }
            set
            {
                TrySetPropertyValue(NameUtility.PLANNED_FINISH, value);
            }
        }

        /// <summary>
        /// Unlike the other uppercase members, PROGRESS has no camel-case counterpart and accesses
        /// the property directly; a missing value throws.
        /// </summary>
        public virtual double PROGRESS
        {
            get
            {
                double result;
                if (TryGetPropertyValue(NameUtility.PROGRESS, out result)) return result;
                throw new NotImplementedException(NameUtility.PROGRESS);
            }
            set
            {
                TrySetPropertyValue(NameUtility.PROGRESS, value);
            }
        }

        public virtual double WEIGHT
        {
            get { return Weight; }
            set { Weight = value; }
        }

        public virtual double Weight
        {
            get
            {
                double result;
                if (TryGetPropertyValue(NameUtility.WEIGHT, out result)) return result;
                throw new NotImplementedException(NameUtility.WEIGHT);
            }
            set
            {
                TrySetPropertyValue(NameUtility.WEIGHT, value);
            }
        }

        public virtual double TECH_STATUS
        {
            get { return TechStatus; }
            set { TechStatus = value; }
        }

        public virtual double TechStatus
        {
            get
            {
                double result;
                if (TryGetPropertyValue(NameUtility.TECH_STATUS, out result)) return result;
                throw new NotImplementedException(NameUtility.TECH_STATUS);
            }
            set
            {
                TrySetPropertyValue(NameUtility.TECH_STATUS, value);
            }
        }

        public virtual ContentClass TASK_OWNER
        {
            get
            {
                // The link name comes from the virtual GetTaskOwnerLinkName, so a subclass can
                // change which link holds the owner.
                string linkName = GetTaskOwnerLinkName();
                if (!string.IsNullOrEmpty(linkName))
                {
                    ContentClass result;
                    if (TryGetLinkedObject(linkName, out result)) return result;
                }
                // Reached when the link name is null or empty, or when the linked object cannot be
                // read.
                return null;
            }
            set
            {
                string linkName = GetTaskOwnerLinkName();
                // With no link name, the assignment is dropped without error.
                if (!string.IsNullOrEmpty(linkName))
                {
                    TrySetLinkedObject(linkName, value);
                }
            }
        }
        /// <summary>
        /// Narrows TASK_OWNER to ITaskOwner. A linked object that does not implement ITaskOwner
        /// yields null, the same as having no owner at all.
        /// </summary>
        [MethodCustomizing(true)]
        public virtual ITaskOwner TaskOwner()
        {
            BaseClass taskOwner = TASK_OWNER;
            if (taskOwner != null && taskOwner is ITaskOwner)
            {
                return (ITaskOwner)taskOwner;
            }
            return null;
        }

        /// <summary>
        /// The default link name is NameUtility.TASK_OWNER, the same name that
        /// TaskOwner.GetChildLinkName supplies when collecting children.
        /// </summary>
        public virtual string GetTaskOwnerLinkName()
        {
            return NameUtility.TASK_OWNER;
        }

        #endregion
    }


    /// <summary>
    /// Class for MRO progress reporting tasks. Values can be assigned and are persistent until the next assignment.
    /// </summary>
    public class ProgressReportingTask : Task, IProgressReportingTask
    {
        /// <summary>
        /// Meta class of the system unit.
        /// </summary>
        /// <param name="environment">The system environment.</param>
        /// <returns>The system meta class.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Same lookup as Job.SystemMetaClass, keyed by PROGRESS_TASK_UID, which
            // MROProgressTaskMetaClass also uses.
            return (environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(GuidUtility.PROGRESS_TASK_UID));
        }
        #region IProgressReportingTask Members

        public virtual double VALUE
        {
            get
            {
                double result;
                if (TryGetPropertyValue(NameUtility.VALUE, out result)) return result;
                // A missing value reads as 0 rather than throwing; Job.PROGRESS, by contrast,
                // throws NotImplementedException.
                return 0;
            }
            set
            {
                TrySetPropertyValue(NameUtility.VALUE, value);
            }
        }
        #endregion
    }


    /// <summary>
    /// Class for MRO task owners.
    /// </summary>
    public class TaskOwner : Job, ITaskOwner, IProjectInformation
    {
        /// <summary>
        /// Meta class of the system unit.
        /// </summary>
        /// <param name="environment">The system environment.</param>
        /// <returns>The system meta class.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Keyed by TASKOWNER_UID, matching MROTaskOwnerMetaClass.
            return (environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(GuidUtility.TASKOWNER_UID));
        }

        /// <summary>
        /// Link name searched on child objects. With the defaults, it equals
        /// Job.GetTaskOwnerLinkName, so a job's owner link is the link found here.
        /// </summary>
        protected virtual string GetChildLinkName()
        {
            return NameUtility.TASK_OWNER;
        }

        /// <summary>
        /// Restricts the child search to objects of the job meta class. Job.SystemMetaClass returns
        /// null when Environment is null.
        /// </summary>
        protected virtual MetaClass GetChildMetaClass()
        {
            return Job.SystemMetaClass(Environment);
        }


        #region Task children

        [MethodCustomizing(true)]
        public virtual IEnumerable<ITaskChild> TaskChildren()
        {
            List<ITaskChild> result = new List<ITaskChild>();
            // Asks for objects of the child meta class that reference this owner through the child
            // link name. For example, a job whose TASK_OWNER link points to this owner is
            // returned.
            CYVIVEXClassList<BaseClass> list = ReferencedByObjects(GetChildMetaClass(), new string[] { GetChildLinkName() });
            // A null result from the search yields an empty list rather than null.
            if (list!=null)
            {
                foreach (var item in list)
                {
                    // Items that do not implement ITaskChild are skipped. Job implements it, so
                    // jobs and TaskOwner instances pass the check.
                    if (item is ITaskChild)
                    {
                        result.Add((ITaskChild)item);
                    }
                }
            }
            return result;
        }


        #endregion

        #region ITaskOwner Members

        /// <summary>
        /// Alias of the virtual OrgaStatus.
        /// </summary>
        public virtual double ORGA_STATUS
        {
            get { return OrgaStatus; }
            set { OrgaStatus = value; }
        }

        public virtual double OrgaStatus
        {
            get
            {
                double result;
                if (TryGetPropertyValue(NameUtility.ORGA_STATUS, out result)) return result;
                throw new NotImplementedException(NameUtility.ORGA_STATUS);
            }
            set
            {
                TrySetPropertyValue(NameUtility.ORGA_STATUS, value);
            }
        }

        #endregion


    }

}
