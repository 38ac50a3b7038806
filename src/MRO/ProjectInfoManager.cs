/*
 * Rolls the date fields of a project-information owner up from its children: earliest actual and
 * planned start, latest actual and planned finish. Only children that are IProjectInformation and
 * have a date after DateTime.MinValue take part. Each owner date is written only when at least one
 * child supplies it, so an owner without such children keeps its values. One shared instance is
 * reached through GetInstance.
 */
namespace CYVIVEX.MRO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    public class ProjectInfoManager : JobHierarchyManager<IProjectInformation>
    {
        /// <summary>
        /// Created on the first GetInstance call; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static ProjectInfoManager m_instance;

        #region singleton
        private ProjectInfoManager()
        {
        }

        public static ProjectInfoManager GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new ProjectInfoManager();
            }

            return m_instance;
        }
        #endregion

        #region protected methods --------------------------------------------------------------

        protected override void Recalculate(IProjectInformation owner, IEnumerable<ITaskChild> children)
        {
            if (owner != null && children != null)
            {
                DateTime date;
                // The four dates are computed independently, so an owner can get a new start while
                // its finish stays unchanged.
                if (TryCalcStarted(children, out date))
                {
                    owner.STARTED = date;
                }

                if (TryCalcFinished(children, out date))
                {
                    owner.FINISHED = date;
                }

                if (TryCalcPlannedStarted(children, out date))
                {
                    owner.PLANNED_START = date;
                }

                if (TryCalcPlannedFinished(children, out date))
                {
                    owner.PLANNED_FINISH = date;
                }
            }
        }

        #endregion protected methods -----------------------------------------------------------

        #region private methods ----------------------------------------------------------------

        private bool TryCalcStarted(IEnumerable<ITaskChild> children, out DateTime date)
        {
            // Starts at MaxValue so the first dated child wins, and a later child replaces it only
            // when strictly earlier. Children started on day 5, on day 2 and at MinValue give day
            // 2, and the MinValue child is skipped as undated. A child date equal to MaxValue is
            // never taken.
            date = DateTime.MaxValue;
            bool returnValue = false;
            if (children != null)
            {
                foreach (var child in children.OfType<IProjectInformation>())
                {
                    if (child.STARTED > DateTime.MinValue && child.STARTED < date)
                    {
                        date = child.STARTED;
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        private bool TryCalcPlannedStarted(IEnumerable<ITaskChild> children, out DateTime date)
        {
            // Same rule as TryCalcStarted, applied to PLANNED_START.
            date = DateTime.MaxValue;
            bool returnValue = false;
            if (children != null)
            {
                foreach (var child in children.OfType<IProjectInformation>())
                {
                    if (child.PLANNED_START > DateTime.MinValue && child.PLANNED_START < date)
                    {
                        date = child.PLANNED_START;
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        private bool TryCalcFinished(IEnumerable<ITaskChild> children, out DateTime date)
        {
            // Mirror of the start search: it starts at MinValue and keeps the latest finish. With
            // no child finish after MinValue it returns false, and the owner keeps its FINISHED.
            date = DateTime.MinValue;
            bool returnValue = false;
            if (children != null)
            {
                foreach (var child in children.OfType<IProjectInformation>())
                {
                    if (child.FINISHED > DateTime.MinValue && child.FINISHED > date)
                    {
                        date = child.FINISHED;
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        private bool TryCalcPlannedFinished(IEnumerable<ITaskChild> children, out DateTime date)
        {
            // Same rule as TryCalcFinished, applied to PLANNED_FINISH.
            date = DateTime.MinValue;
            bool returnValue = false;
            if (children != null)
            {
                foreach (var child in children.OfType<IProjectInformation>())
                {
                    if (child.PLANNED_FINISH > DateTime.MinValue && child.PLANNED_FINISH > date)
                    {
                        date = child.PLANNED_FINISH;
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        #endregion private methods -------------------------------------------------------------
    }
}
