/*
 * Recomputes task owners from their children and carries the change upward through the owner
 * hierarchy. RefreshOwner gathers an owner's task children and any registered content children
 * that are also task children, and hands them to the subclass's Recalculate. Only when the MRO
 * manager reports that relevant data changed does it record the owner and refresh each of that
 * owner's own task owners in turn. ObjectIsActive is a helper that subclasses can use to filter
 * children while they recalculate.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Manages state, percent of done and progress on tasks and task owners.
    /// </summary>
    public abstract class JobHierarchyManager<T>
    {
        #region Hierarchy
        /// <summary>
        /// Returns all objects that were changed by refreshing the given owner.
        /// </summary>
        /// <param name="owner">The task owner (task , workpackage or project) to be refreshed.</param>
        /// <returns>All objects to be refreshed.</returns>
        public List<T> RefreshOwner(T owner)
        {
            List<T> changedObjects = new List<T>();

            if (owner == null)
            {
                throw new ArgumentNullException("Owner must not be null.");
            }
            else
            {
                // An owner that is not an ITaskOwner is neither recalculated nor reported, so the
                // result is an empty list.
                if (owner is ITaskOwner)
                {
                    //Collect Children
                    List<ITaskChild> children = new List<ITaskChild>();
                    IEnumerable<ITaskChild> taskChildren = (owner as ITaskOwner).TaskChildren();
                    if (taskChildren != null)
                        children.AddRange(taskChildren);

                    //Relationship children
                    if (owner is ContentClass ownerContent)
                    {
                        CYVIVEXClassList<ContentClass> registeredChildren = ownerContent.RegisteredChildren();
                        if (registeredChildren != null)
                        {
                            foreach (var child in registeredChildren)
                            {
                                // Registered children already taken from TaskChildren are skipped,
                                // so each child is passed to Recalculate once.
                                if (child is ITaskChild && !children.Contains(child as ITaskChild))
                                    children.Add(child as ITaskChild);
                            }
                        }
                    }

                    //Recalculate
                    Recalculate(owner, children);

                    // When nothing relevant changed, the climb stops here and the list stays
                    // empty, so an unchanged owner cuts off the upward refresh.
                    if (MROManager.Instance(owner as ITaskOwner).RelevantDataChanged(owner as ITaskOwner))
                    {
                        changedObjects.Add(owner);
                        // Each parent's own result is appended after the owner, so the list runs
                        // from the starting owner upward.
                        foreach (var parentOwner in MROManager.EvaluateTaskOwners(owner as ITaskOwner))
                        {
                            if (parentOwner is T parentT)
                                changedObjects.AddRange(RefreshOwner(parentT));
                        }
                    }
                }
            }

            return changedObjects;
        }

        protected abstract void Recalculate(T owner, IEnumerable<ITaskChild> children);
        #endregion

        #region Check Child
        protected virtual bool ObjectIsActive(ITaskChild child)
        {
            // Deleted and optional children never count, whatever their ACTIVE value; otherwise a
            // missing ACTIVE value counts as active.
            if (child == null || child.IsDeleted || child is IOptional)
                return false;

            if (child.TryGetValue(NameUtility.ACTIVE, out bool active))
                return active;
            return true;
        } 
        #endregion
    }
}
