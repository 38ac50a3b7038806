/*
 * Tests how the MRO plug-in handles grouped and concatenated tasks: each test builds objects in a
 * fresh Host, changes properties, saves, and asserts what the plug-in's reactions leave behind.
 * Group, Finish, Chain and States are the shared steps. Group makes unsaved grouped tasks under
 * one owner, Finish completes and saves a task, Chain builds a saved sequence linked through
 * PREDECESSORS, and States reads the resulting task states. The kernel's Save raises
 * PrepareForSave before committing, so each save is where the plug-in can update siblings,
 * successors and owners. Assertions on IsSaved show which of those changes were committed too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Replication;
using CYVIVEX.MRO;
using CYVIVEX.MRO.Classification;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using Generated;
using Xunit;

namespace MROTests
{
    public class GroupAndSequenceTests
    {
        /// <summary>
        /// Makes one task per weight, all under the same owner and none of them saved. VALUE is set
        /// to false rather than left at its default. A task counts as saved only once a later save
        /// reaches it, which the first test relies on.
        /// </summary>
        private static List<GroupedTask> Group(Host host, TaskOwner owner, params double[] weights)
        {
            return weights.Select(weight =>
            {
                var task = host.NewTask<GroupedTask>(owner, weight);
                task.TrySetPropertyValue("VALUE", false);
                return task;
            }).ToList();
        }

        /// <summary>
        /// Setting VALUE to true and giving it a validation timestamp both mark the property
        /// unsaved. The Save then passes the object to PrepareForSave, with VALUE among its changed
        /// properties, and commits it.
        /// </summary>
        private static void Finish(BaseClass task)
        {
            task.TrySetPropertyValue("VALUE", true);
            Host.Validate(task);
            task.Save();
        }

        /// <summary>
        /// Tasks are created and saved in order, so task i's predecessor i-1 is already saved when
        /// task i is saved. Each task after the first holds a one-element Guid array with the
        /// previous task's UID, and the kernel's link lookup matches it as an IEnumerable of Guid.
        /// </summary>
        private static List<ConcatenatedTask> Chain(Host host, TaskOwner owner, int length)
        {
            var chain = new List<ConcatenatedTask>();
            for (int i = 0; i < length; i++)
            {
                var task = host.NewTask<ConcatenatedTask>(owner);
                if (i > 0)
                {
                    task.TrySetPropertyValue("PREDECESSORS", new[] { chain[i - 1].UID });
                }
                chain.Add(task);
                task.Save();
            }
            return chain;
        }

        /// <summary>
        /// STATE is an int property; casting it to TaskState lets a whole chain be compared against
        /// a TaskState array in one assertion.
        /// </summary>
        private static TaskState[] States(IEnumerable<ConcatenatedTask> tasks)
        {
            return tasks.Select(t => (TaskState)t.STATE).ToArray();
        }

        [Fact]
        public void GroupedTasksShareTheirLimitAndNeedOnlyAsManyAsItSays()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var group = Group(host, workPackage, 0, 0, 0);
            // The limit is set on one task only; saving that task is expected to copy the limit to
            // both siblings and save them as well.
            group[0].GROUP_LIMIT = 2;
            group[0].Save();
            Assert.All(group, task => Assert.Equal(2, task.GROUP_LIMIT));
            Assert.All(group, task => Assert.True(task.IsSaved()));

            Finish(group[0]);
            Assert.False(group[2].NOT_NECESSARY);
            // Finishing the second task reaches the limit of 2, so the unfinished third task is
            // expected to be flagged NOT_NECESSARY and saved by the plug-in.
            Finish(group[1]);
            Assert.True(group[2].NOT_NECESSARY);
            Assert.True(group[2].IsSaved());
            // Every task has weight 0, yet once the limit is met the package is expected to carry
            // weight 2 and 100 percent progress.
            Assert.Equal(2, workPackage.WEIGHT, 9);
            Assert.Equal(100, workPackage.PROGRESS, 9);

            // Reopening through the manager and saving drops the group below its limit again,
            // which must clear the flag on the third task and save that change.
            GroupedTaskManager.Instance().ReOpenTask(group[1]);
            group[1].Save();
            Assert.False(group[2].NOT_NECESSARY);
            Assert.True(group[2].IsSaved());
        }

        [Fact]
        public void AnInvalidGroupLimitBecomesZero()
        {
            var host = new Host();
            var group = Group(host, host.WorkPackage(), 0, 0, 0);
            // Both -1 and a limit equal to the group size of 3 are expected to be reset to 0 on
            // every task; a limit of 2 is then kept.
            foreach (int limit in new[] { -1, 3 })
            {
                group[0].GROUP_LIMIT = limit;
                group[0].Save();
                Assert.All(group, task => Assert.Equal(0, task.GROUP_LIMIT));
            }
            group[0].GROUP_LIMIT = 2;
            group[0].Save();
            Assert.Equal(2, group[2].GROUP_LIMIT);

            // A group of one is reset as well, since a limit of 1 equals its size.
            var alone = Group(host, host.WorkPackage(), 0).Single();
            alone.GROUP_LIMIT = 1;
            alone.Save();
            Assert.Equal(0, alone.GROUP_LIMIT);
        }

        [Fact]
        public void GroupedWeightIsTheLimitsShareAndProgressIsCapped()
        {
            var host = new Host();
            var manager = GroupedTaskManager.Instance();
            var group = Group(host, host.WorkPackage(), 1, 2, 3);
            group[0].GROUP_LIMIT = 2;
            // The expected 4/3 matches the mean weight (1+2+3)/3 = 2 scaled by the limit 2 over
            // the 3 tasks: 2 × 2 / 3. Nothing is saved first, so the manager works on the current
            // values.
            Assert.Equal(4.0 / 3, manager.CalculateGroupedWeight(group[0]), 9);

            // Two of three tasks hold VALUE true, set without validation or save. With limit 3 the
            // progress is 2/3 of 100 = 200/3. With limit 1, two done exceeds the one needed and
            // the result is capped at 100. Limit 0 gives 0.
            group[0].TrySetPropertyValue("VALUE", true);
            group[1].TrySetPropertyValue("VALUE", true);
            group[0].GROUP_LIMIT = 3;
            Assert.Equal(200.0 / 3, manager.CalculateGroupedProgress(group[0]), 9);
            group[0].GROUP_LIMIT = 1;
            Assert.Equal(100, manager.CalculateGroupedProgress(group[0]));
            group[0].GROUP_LIMIT = 0;
            Assert.Equal(0, manager.CalculateGroupedProgress(group[0]));
        }

        [Fact]
        public void ConcatenatedTasksFollowTheirPredecessors()
        {
            var host = new Host();
            var chain = Chain(host, host.WorkPackage(), 3);
            // Only the head of a new chain is Open; each later task waits on its unfinished
            // predecessor as Locked.
            Assert.Equal(new[] { TaskState.Open, TaskState.Locked, TaskState.Locked }, States(chain));

            // Changing chain[2]'s weight leaves it unsaved. After chain[0] finishes, chain[1] is
            // opened and saved, while chain[2] stays Locked and is asserted to remain unsaved.
            chain[2].WEIGHT = 5;
            Finish(chain[0]);
            Assert.Equal(new[] { TaskState.Finished, TaskState.Open, TaskState.Locked }, States(chain));
            Assert.True(chain[1].IsSaved());
            Assert.False(chain[2].IsSaved());

            Finish(chain[1]);
            // Reopening the head through the sequential manager is expected to undo both finishes:
            // the later tasks return to Locked and none counts as finished.
            MROSequentialTaskManager.Instance(chain[0]).ReOpenTask(chain[0]);
            Assert.Equal(new[] { TaskState.Open, TaskState.Locked, TaskState.Locked }, States(chain));
            Assert.All(chain, task => Assert.False(((MROTaskManager)MROManager.Instance(task)).IsFinished(task)));
        }

        [Fact]
        public void SequentialStateRules()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var chain = Chain(host, workPackage, 2);
            // chain[0] is given NotNecessary without being saved. Saving its successor is expected
            // to open it, so a not-necessary predecessor does not block.
            chain[0].STATE = (int)TaskState.NotNecessary;
            chain[1].Save();
            Assert.Equal((int)TaskState.Open, chain[1].STATE);

            var cycle = Chain(host, workPackage, 3);
            // Linking cycle[0] to cycle[2] closes the loop 0 to 1 to 2 to 0. With the states set
            // by hand, saving cycle[0] is expected to give Open, Locked, Locked: the loop neither
            // keeps cycle[0] locked nor leaves cycle[2] Finished.
            cycle[0].TrySetPropertyValue("PREDECESSORS", new[] { cycle[2].UID });
            cycle[0].STATE = (int)TaskState.Locked;
            cycle[1].STATE = (int)TaskState.Open;
            cycle[2].STATE = (int)TaskState.Finished;
            cycle[0].Save();
            Assert.Equal(new[] { TaskState.Open, TaskState.Locked, TaskState.Locked }, States(cycle));
        }

        [Fact]
        public void ReplicatedObjectsArePostProcessedAndSavedOnceAsStaged()
        {
            var host = new Host();
            TaskOwner project = host.Owner();
            WorkPackage workPackage = host.WorkPackage(project);
            // A saved plain task whose VALUE is never set already sits under the package. The
            // received task is validated but not saved. Together with an unsaved grouped task and
            // an unsaved concatenated task, it forms the replication result.
            host.NewTask<PlainTask>(workPackage, 1).Save();
            var received = host.NewTask<PlainTask>(workPackage, 1);
            Host.Validate(received);
            var grouped = Group(host, workPackage, 0).Single();
            var concatenated = host.NewTask<ConcatenatedTask>(workPackage);
            // Recording starts only now, so only saves made while the replication is
            // post-processed are counted.
            var saves = host.RecordSaves();

            // Raises ReplicationCompleted directly on the event manager, with the three objects as
            // the replicated set.
            host.Environment.GetEventManager().OnReplicationCompleted(new ReplicationConfiguration(),
                new ReplicationEventArgs(new ReplicationResult(new RelationalObject[] { received, grouped, concatenated })));

            // The received task is registered under its owner, and a progress of 100/3 reaches
            // both the work package and its parent project. The grouped task, alone in its group,
            // is NOT_NECESSARY; the concatenated task, having no predecessors, is Open.
            Assert.Contains(received, workPackage.RegisteredChildren());
            Assert.Equal(100.0 / 3, workPackage.PROGRESS, 9);
            Assert.Equal(100.0 / 3, project.PROGRESS, 9);
            Assert.True(grouped.NOT_NECESSARY);
            Assert.Equal((int)TaskState.Open, concatenated.STATE);
            // The set equality plus the count of 4 mean exactly one save each for the package, the
            // project, the grouped task and the concatenated task, all staged. The received task
            // is not among them.
            Assert.Equal(new HashSet<BaseClass> { workPackage, project, grouped, concatenated }, new HashSet<BaseClass>(saves.Select(s => s.Item1)));
            Assert.Equal(4, saves.Count);
            Assert.All(saves, save => Assert.True(save.Item2));
            Assert.True(project.IsSaved());
        }

        [Fact]
        public void TransferInformationCarriesPredecessorAndSiblingIds()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            // The two saved tasks are ordered by UID text descending, so the PREDECESSORS order
            // differs from the sorted order.
            var predecessors = Chain(host, workPackage, 2).OrderByDescending(t => t.UID.ToString()).ToList();
            var task = host.NewTask<ConcatenatedTask>(workPackage);
            task.TrySetPropertyValue("PREDECESSORS", predecessors.Select(t => t.UID).ToArray());
            var content = new CyvivexContent { OriginContent = task };
            var ids = new GuidPropertyValue { MetaPropertyID = MROSequentialTaskClassification.IDS_METAPROP_GUID };
            content.PropertyValues.Add(ids);

            // The single sequential classification in the factory fills IndexValues in
            // PREDECESSORS order. The version info, by contrast, joins the UIDs sorted ascending,
            // so it does not depend on link order.
            host.Factory.Objects.OfType<MROSequentialTaskClassification>().Single().SetAdditionalInformation(content, new Context(), new CYVIVEXSession());

            Assert.Equal(predecessors.Select(t => (Guid?)t.UID), ids.IndexValues);
            Assert.Equal(string.Concat(predecessors.Select(t => t.UID.ToString()).OrderBy(uid => uid)), content.AdditionalVersionInfo[ids.MetaPropertyID]);

            var group = Group(host, host.WorkPackage(), 0, 0, 0);
            // The grouped classification gets only the content UID, with no OriginContent. Its ids
            // are the two other group members, excluding the task itself, and they are compared as
            // sets, so order is not checked.
            content = new CyvivexContent { UID = group[0].UID };
            ids = new GuidPropertyValue { MetaPropertyID = MROGroupedTaskClassification.IDS_METAPROP_GUID };
            content.PropertyValues.Add(ids);
            host.Factory.Objects.OfType<MROGroupedTaskClassification>().Single().SetAdditionalInformation(content, new Context(), new CYVIVEXSession());
            Assert.Equal(new HashSet<Guid?> { group[1].UID, group[2].UID }, new HashSet<Guid?>(ids.IndexValues));
        }
    }
}
