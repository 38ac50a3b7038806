/*
 * Tests how saving MRO tasks and owners rolls weight, progress, status and dates up the owner
 * chain, and how task managers compute progress, not-applicable values and work package locks.
 * Each test builds a fresh Host, attaches tasks or owners to it, saves or validates them, and then
 * checks the values the owners end up with. RecordSaves is taken after setup so that it captures
 * only the saves that follow. Later tests cover reverting unsaved changes and reading stored
 * properties through content classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;
using CYVIVEX.MRO.Commissioning;
using Generated;
using Xunit;

namespace MROTests
{
    public class SaveTests
    {
        /// <summary>
        /// Fixed base date that the planned and actual dates in these tests are offset from.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2027, 1, 1);

        [Fact]
        public void SavingATaskRollsUpToItsOwners()
        {
            // Two tasks under one work package: the first has the default weight and is validated,
            // and the second has weight 3 and is left open. Both the work package and the project
            // are expected to pick up the same aggregate values.
            var host = new Host();
            TaskOwner project = host.Owner();
            WorkPackage workPackage = host.WorkPackage(project);
            var done = host.NewTask<PlainTask>(workPackage);
            done.TECH_STATUS = 2;
            done.PLANNED_START = Day.AddDays(9);
            done.PLANNED_FINISH = Day.AddDays(19);
            done.STARTED = Day.AddDays(10);
            done.Save();
            var open = host.NewTask<CheckTask>(workPackage, 3);
            open.TECH_STATUS = 1;
            open.PLANNED_START = Day.AddDays(4);
            open.PLANNED_FINISH = Day.AddDays(14);
            open.Save();

            // Validating the first task makes its progress 100, and saving it again must push the
            // new value up the chain.
            Host.Validate(done);
            var saves = host.RecordSaves();
            done.Save();

            foreach (TaskOwner owner in new TaskOwner[] { workPackage, project })
            {
                // The expected weight of 4 is the default weight 1 plus 3, and the expected
                // progress of 25 is the weighted mean (100*1 + 0*3) / 4.
                Assert.Equal(4, owner.WEIGHT);
                Assert.Equal(25, owner.PROGRESS);
                Assert.Equal(3, owner.TECH_STATUS);
                // Planned start is the earliest child start (day 4 beats day 9), and planned
                // finish is the latest child finish (day 19 beats day 14).
                Assert.Equal(Day.AddDays(4), owner.PLANNED_START);
                Assert.Equal(Day.AddDays(19), owner.PLANNED_FINISH);
                Assert.Equal(Day.AddDays(10), owner.STARTED);
                // FINISHED stays at MinValue because one child is still open.
                Assert.Equal(DateTime.MinValue, owner.FINISHED);
                Assert.True(owner.IsSaved());
            }
            // Only the task's own save is recorded, even though both owners end up saved.
            Assert.Equal(new BaseClass[] { done }, saves.Select(s => s.Item1));
        }

        [Fact]
        public void InactiveOptionalAndDeletedChildrenCountForNothing()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            // Weights 1, 5, 5 and 5. The inactive task and the optional task are left out of the
            // sum, so before the delete the total is 1 + 5 = 6.
            var counted = host.NewTask<PlainTask>(workPackage, 1);
            Host.Validate(counted);
            counted.Save();
            var inactive = host.NewTask<PlainTask>(workPackage, 5);
            inactive.TrySetPropertyValue("MRO_ACTIVE", false);
            inactive.Save();
            host.NewTask<OptionalTask>(workPackage, 5).Save();
            var deleted = host.NewTask<PlainTask>(workPackage, 5);
            deleted.Save();
            Assert.Equal(6, workPackage.WEIGHT);

            // After the deleted task is saved, only the validated weight-1 task counts, which
            // leaves progress at 100.
            deleted.Delete();
            deleted.Save();

            Assert.Equal(1, workPackage.WEIGHT);
            Assert.Equal(100, workPackage.PROGRESS);
        }

        [Fact]
        public void OrganisationalStatusIsTheShareOfChildOwnersDoneAndWorkPackagesKeepTheirs()
        {
            var host = new Host();
            TaskOwner project = host.Owner();
            WorkPackage done = host.WorkPackage(project);
            // The project gets three child owners: two work packages and one plain owner. Two of
            // the three are set to 100, which gives 200/3.
            host.WorkPackage(project);
            TaskOwner subProject = host.Owner(project);
            done.ORGA_STATUS = 100;
            done.Save();
            subProject.ORGA_STATUS = 100;
            subProject.Save();
            Assert.Equal(200.0 / 3, project.ORGA_STATUS, 9);

            // Adding a task to the sub-project makes its status be recomputed to 0. The work
            // package keeps its 100, so the project drops to 100/3.
            host.NewTask<PlainTask>(done).Save();
            host.NewTask<PlainTask>(subProject).Save();

            Assert.Equal(100, done.ORGA_STATUS);
            Assert.Equal(0, subProject.ORGA_STATUS);
            Assert.Equal(100.0 / 3, project.ORGA_STATUS, 9);
        }

        [Fact]
        public void ChangesClimbOnlyWhileAnOwnerChanges()
        {
            var host = new Host();
            TaskOwner project = host.Owner();
            WorkPackage workPackage = host.WorkPackage(project);
            var early = host.NewTask<PlainTask>(workPackage);
            early.PLANNED_START = Day;
            early.Save();
            var late = host.NewTask<PlainTask>(workPackage);
            late.PLANNED_START = Day.AddDays(9);
            late.Save();
            // The project's start is set by hand to a value that no child would produce.
            project.PLANNED_START = Day.AddYears(3);
            project.Save();

            // Moving the later task to day 4 leaves the work package's minimum at day 0, so
            // nothing climbs and the hand-set project value stays.
            late.PLANNED_START = Day.AddDays(4);
            late.Save();
            Assert.Equal(Day.AddYears(3), project.PLANNED_START);

            // Day -1 is earlier than the current minimum, so the work package changes and the
            // change carries on to the project.
            late.PLANNED_START = Day.AddDays(-1);
            late.Save();
            Assert.Equal(Day.AddDays(-1), workPackage.PLANNED_START);
            Assert.Equal(Day.AddDays(-1), project.PLANNED_START);
        }

        [Fact]
        public void AlternativeOwnersAreRefreshedToo()
        {
            var host = new Host();
            WorkPackage owner = host.WorkPackage();
            WorkPackage alternative = host.WorkPackage();
            var task = host.NewTask<AlternativeOwnersTask>(owner, 2);
            // The alternative owner is linked by UID only. Saving the task is still expected to
            // aggregate its weight of 2 into that owner and save it.
            task.TrySetPropertyValue("ALTERNATIVE_TASK_OWNERS", new[] { alternative.UID });

            task.Save();

            Assert.Equal(2, owner.WEIGHT);
            Assert.Equal(2, alternative.WEIGHT);
            Assert.True(alternative.IsSaved());
        }

        [Fact]
        public void ANewOwnerIsRecalculatedFromItsChildrenOnItsFirstSave()
        {
            var host = new Host();
            TaskOwner project = host.Owner();
            // Created straight from the factory and never saved before, so its first save has to
            // recompute it from the tasks below it.
            var owner = (TaskOwner)host.Factory.CreateObject(TaskOwner.SystemMetaClass(host.Environment));
            owner.TASK_OWNER = project;
            // Two weight-2 tasks, one of them validated: weight 4 and progress (100*2 + 0*2) / 4 =
            // 50, which also propagates to the project.
            Host.Validate(host.NewTask<PlainTask>(owner, 2));
            host.NewTask<PlainTask>(owner, 2);
            var saves = host.RecordSaves();

            owner.Save();

            Assert.Equal(4, owner.WEIGHT);
            Assert.Equal(50, owner.PROGRESS);
            Assert.Equal(4, project.WEIGHT);
            Assert.Equal(50, project.PROGRESS);
            Assert.True(project.IsSaved());
            Assert.Equal(new BaseClass[] { owner }, saves.Select(s => s.Item1));
        }

        [Fact]
        public void ProgressByKind()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var plain = host.NewTask<PlainTask>(workPackage);
            // Plain tasks take their progress from validation: 0 before, 100 after, and back to 0
            // once reopened.
            var plainManager = (MROTaskManager)MROManager.Instance(plain);
            Assert.Equal(0, plainManager.GetProgress(plain));
            Host.Validate(plain);
            Assert.Equal(100, plainManager.GetProgress(plain));
            Assert.True(plainManager.IsFinished(plain));
            plainManager.ReOpenTask(plain);
            Assert.Equal(0, plainManager.GetProgress(plain));

            var check = host.NewTask<CheckTask>(workPackage);
            Assert.Equal(0, MROManager.Instance(check).GetProgress(check));
            check.TrySetPropertyValue("VALUE", true);
            // For a check task, a true VALUE alone gives 100.
            Assert.Equal(100, MROManager.Instance(check).GetProgress(check));

            var reporting = host.NewTask<ProgressReportingTask>(workPackage, 0, ProgressReportingTask.SystemMetaClass(host.Environment));
            reporting.VALUE = 40;
            // A reporting task passes its VALUE through as progress.
            Assert.Equal(40, MROManager.Instance(reporting).GetProgress(reporting));

            var configurable = host.NewTask<ConfigurableTask>(workPackage);
            // Validating with no property name leaves progress at 0. Only validating "MEASURED"
            // brings it to 100.
            Host.Validate(configurable);
            Assert.Equal(0, MROManager.Instance(configurable).GetProgress(configurable));
            Host.Validate(configurable, "MEASURED");
            Assert.Equal(100, MROManager.Instance(configurable).GetProgress(configurable));

            var proximity = host.NewTask<CheckTask>(workPackage);
            proximity.TrySetPropertyValue("APPROACHED", Day);
            proximity.TrySetPropertyValue("VEERED", Day.AddSeconds(61));
            proximity.TrySetPropertyValue("MINIMUM_PRESENCE", 60);
            // The presence from APPROACHED to VEERED is 61 seconds, which exceeds the 60-second
            // minimum, so progress is 100.
            Assert.Equal(100, new ProximityTaskManager().GetProgress(proximity));
        }

        [Fact]
        public void NotApplicableIsAValidatedNullValue()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var check = host.NewTask<CheckTask>(workPackage);
            check.TrySetPropertyValue("VALUE", false);
            var checkManager = (MROTaskManager)MROManager.Instance(check);
            var reporting = host.NewTask<ProgressReportingTask>(workPackage, 0, ProgressReportingTask.SystemMetaClass(host.Environment));
            var reportingManager = (MROTaskManager)MROManager.Instance(reporting);
            Host.Validate(reporting);
            // A validated value that was never set to not-applicable does not count as
            // not-applicable.
            Assert.False(reportingManager.ValueIsNA(reporting));

            var stamp = new DateTime(2027, 2, 1);
            // Setting not-applicable succeeds with or without a timestamp, and afterwards both
            // tasks count as 100 regardless of VALUE.
            Assert.True(checkManager.SetValueToNA(check, stamp));
            Assert.True(reportingManager.SetValueToNA(reporting, null));

            Assert.True(checkManager.ValueIsNA(check));
            Assert.Equal(100, checkManager.GetProgress(check));
            Assert.Equal(100, reportingManager.GetProgress(reporting));
            // Setting it again is allowed and moves the validation timestamp to the new value.
            Assert.True(checkManager.SetValueToNA(check, stamp.AddDays(1)));
            check.TryGetProperty("VALUE", out BaseProperty value);
            Assert.Equal(stamp.AddDays(1), value.ValidationTimeStamp);
            // A plain task has no VALUE property, so the call reports false.
            Assert.False(checkManager.SetValueToNA(host.NewTask<PlainTask>(workPackage), stamp));
        }

        [Fact]
        public void ProximityNeedsMoreThanTheMinimumPresence()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var manager = new ProximityTaskManager();
            var task = host.NewTask<CheckTask>(workPackage);
            task.TrySetPropertyValue("VALUE", false);
            task.TrySetPropertyValue("VEERED", Day.AddSeconds(60));
            task.TrySetPropertyValue("MINIMUM_PRESENCE", 60);
            // With no APPROACHED time the progress stays at 0.
            Assert.Equal(0, manager.GetProgress(task));
            task.TrySetPropertyValue("APPROACHED", Day);
            // Exactly 60 seconds against a 60-second minimum is still 0, because the presence has
            // to be strictly longer.
            Assert.Equal(0, manager.GetProgress(task));

            var withoutMinimum = host.NewTask<CheckTask>(workPackage);
            withoutMinimum.TrySetPropertyValue("APPROACHED", Day);
            withoutMinimum.TrySetPropertyValue("VEERED", Day.AddSeconds(1));
            // Without a MINIMUM_PRESENCE, a 1-second presence is enough.
            Assert.Equal(100, manager.GetProgress(withoutMinimum));
            // Not-applicable overrides the presence check.
            manager.SetValueToNA(task, null);
            Assert.Equal(100, manager.GetProgress(task));
        }

        [Fact]
        public void EditsGoThroughUnlessAWorkPackageIsLocked()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var task = host.NewTask<PlainTask>(workPackage, 1);
            task.Save();
            // On an unlocked work package, direct edits to a saved task keep their new values.
            task.WEIGHT = 3;
            task.TECH_STATUS = 2;
            Assert.Equal(3, task.WEIGHT);
            Assert.Equal(2, task.TECH_STATUS);

            var manager = (MROWorkpackageManager)MROManager.Instance(workPackage);
            var stamp = new DateTime(2027, 2, 1);
            workPackage["ORGA_STATUS"].SetValidationTimestamp(stamp);
            // A timestamp alone does not lock the work package. ORGA_STATUS must also be 100.
            Assert.False(manager.IsLocked(workPackage, stamp.AddMinutes(1)));
            workPackage.ORGA_STATUS = 100;
            // The lock holds only for a time strictly after the validation timestamp. The same
            // instant or a null time does not count as locked.
            Assert.True(manager.IsLocked(workPackage, stamp.AddMinutes(1)));
            Assert.False(manager.IsLocked(workPackage, stamp));
            Assert.False(manager.IsLocked(workPackage, null));
            workPackage["ORGA_STATUS"].SetValidationTimestamp(null);
            // Clearing the timestamp lifts the lock, even with ORGA_STATUS still at 100.
            Assert.False(manager.IsLocked(workPackage, stamp.AddMinutes(1)));
        }

        [Fact]
        public void RevertingAChildRevertsItsUnsavedOwner()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage(host.Owner());
            var task = host.NewTask<PlainTask>(workPackage, 1);
            task.Save();
            var reverted = new List<BaseClass>();
            host.Environment.GetEventManager().AfterRevertLocalChanges += (sender, e) => reverted.Add(sender);

            // The work package has its own unsaved weight, so reverting the task is expected to
            // revert the work package as well.
            workPackage.WEIGHT = 7;
            task.WEIGHT = 5;
            task.RevertUnsavedChanges(new ObjectUpdateInformation());
            Assert.Equal(1, task.WEIGHT);
            Assert.Equal(1, workPackage.WEIGHT);
            // Compared as sets, because the order in which the revert events fire is not asserted.
            Assert.Equal(new HashSet<BaseClass> { task, workPackage }, new HashSet<BaseClass>(reverted));

            reverted.Clear();
            task.WEIGHT = 5;
            task.RevertUnsavedChanges(new ObjectUpdateInformation());
            // With no unsaved change on the work package this time, only the task raises a revert
            // event.
            Assert.Equal(new BaseClass[] { task }, reverted);
        }

        [Fact]
        public void ContentClassesReadTheirStoredProperties()
        {
            var host = new Host();
            WorkPackage workPackage = host.WorkPackage();
            var task = (Task)host.Factory.CreateObject(Task.SystemMetaClass(host.Environment));
            task.Name = "Name";
            // Once a description is set, display item 0 shows the description instead of the name.
            Assert.Equal("Name", task.DisplayStringItem(0));
            task.Description = "Description";
            Assert.Equal("Description", task.DisplayStringItem(0));
            task.PLANNED_FINISH = Day;
            // PLANNED_FINISH is stored under the property name "PLANNED_END".
            Assert.True(task.TryGetValue("PLANNED_END", out DateTime plannedEnd));
            Assert.Equal(Day, plannedEnd);

            task.TASK_OWNER = workPackage;
            Assert.Same(workPackage, task.TaskOwner());
            TaskOwner subOwner = host.Owner(workPackage);
            var notAJob = (ContentClass)host.Factory.CreateObject(host.Environment.GetSystemMetaClass(SystemObjects.CONTENT));
            notAJob.TrySetLinkedObject("TASK_OWNER", workPackage);
            // Task children include tasks and sub-owners but not a plain content object that only
            // links to the owner.
            Assert.Equal(new HashSet<ITaskChild> { task, subOwner }, new HashSet<ITaskChild>(workPackage.TaskChildren()));

            // Typed as a CommissioningTask but built on the generic content meta class. Weight and
            // the not-applicable flag then throw, and the owner lookup returns null.
            var bare = host.Factory.CreateObject<CommissioningTask>(host.Environment.GetSystemMetaClass(SystemObjects.CONTENT));
            Assert.Throws<NotImplementedException>(() => bare.WEIGHT);
            Assert.Throws<NotImplementedException>(() => bare.NOTAPPLICABLE);
            Assert.Null(bare.TaskOwner());
            var commissioning = (CommissioningTask)host.Factory.CreateObject(CommissioningTask.SystemMetaClass(host.Environment));
            commissioning.NOTAPPLICABLE = true;
            Assert.True(commissioning.NOTAPPLICABLE);
        }
    }
}
