/*
 * Checks how the MRO plug-in loads and what it installs. This covers the MEF export metadata, the
 * event handlers added by Initialize and removed by Terminate, the system definitions applied to
 * the factory, the mapping of system meta classes to runtime classes, and the code snippet menu.
 * Each test starts from a new Host, which composes the plug-in, initializes it and applies its
 * definitions before any assertion.
 */
using System;
using System.Linq;
using System.Reflection;
using CYVIVEX;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.MRO;
using CYVIVEX.MRO.CodeSnippet;
using CYVIVEX.MRO.Commissioning;
using Generated;
using Xunit;

namespace MROTests
{
    public class PluginTests
    {
        /// <summary>
        /// Counts registered handlers by reading every non-public instance field of the event
        /// manager as a Delegate and summing the lengths of their invocation lists. Fields that are
        /// null or not delegates add 0.
        /// </summary>
        private static int Handlers(CyvivexEventManager eventManager)
        {
            return typeof(CyvivexEventManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Select(field => field.GetValue(eventManager) as Delegate)
                .Sum(handler => handler == null ? 0 : handler.GetInvocationList().Length);
        }

        [Fact]
        public void LoadAndLifecycle()
        {
            var host = new Host();
            Assert.Equal(MROPlugin.ID, Guid.Parse((string)host.Metadata["ID"]));
            Assert.Equal("MRO", host.Metadata["Name"]);
            Assert.Equal(typeof(MROPlugin), host.Metadata["Type"]);
            Assert.True(host.Plugin.Initialized());
            // Initialize is expected to leave four handlers in total across all events.
            Assert.Equal(4, Handlers(host.Environment.GetEventManager()));

            // After Terminate no handler is left. Saving a task of weight 3 under a work package
            // then leaves the package's WEIGHT at 0.
            host.Plugin.Terminate();
            Assert.False(host.Plugin.Initialized());
            Assert.Equal(0, Handlers(host.Environment.GetEventManager()));
            WorkPackage workPackage = host.WorkPackage();
            host.NewTask<PlainTask>(workPackage, 3).Save();
            Assert.Equal(0, workPackage.WEIGHT);

            // Initialize still rejects a null environment after Terminate.
            Assert.Throws<ArgumentNullException>(() => host.Plugin.Initialize(null));
        }

        [Fact]
        public void SystemDefinitionsAreInstalled()
        {
            var host = new Host();
            var objects = host.Factory.Objects.ToList();
            Assert.Equal(MROPlugin.ID, host.Plugin.SystemDefinitionsProvider.ModuleID);
            // Exactly one definition set is installed; the counts cover all factory objects of
            // each type.
            Assert.Equal(new Version(4, 0, 0, 5), host.Environment.InstalledDefinitions.Single().Version);
            Assert.Equal(33, objects.OfType<MetaProperty>().Count());
            Assert.Equal(19, objects.OfType<SystemClassification>().Count());
            Assert.Equal(10, objects.OfType<SystemDesignMetaClass>().Count());

            DataFactory factory = host.Factory;
            // Assert.Same checks the very MetaClass instance each class inherits from, not an
            // equal copy.
            Assert.Same(host.Environment.GetSystemMetaClass(SystemObjects.CONTENT), factory.MetaClass(MROMetaClass.UID).Inheritance);
            Assert.Same(factory.MetaClass(MROMetaClass.UID), factory.MetaClass(MROJobMetaClass.UID).Inheritance);
            Assert.Same(factory.MetaClass(MROTaskMetaClass.UID), factory.MetaClass(MROProgressTaskMetaClass.UID).Inheritance);
            Assert.Same(factory.MetaClass(MROWorkpackageMetaClass.UID), factory.MetaClass(MROCommissioningWorkpackageMetaClass.UID).Inheritance);
            Assert.Same(host.Environment.GetSystemMetaClass(SystemObjects.RELATION_DATA), factory.MetaClass(MROTaskSequenceRelationDataMetaClass.UID).Inheritance);
            MetaClass taskOwnerClass = factory.MetaClass(MROTaskOwnerMetaClass.UID);
            Assert.Equal(MROPlugin.ID, taskOwnerClass.ModuleID);
            // The task owner class declares only ORGA_STATUS itself and carries exactly one
            // classification ID.
            Assert.Equal(new[] { "ORGA_STATUS" }, taskOwnerClass.MetaProperties.Select(p => p.Name));
            Assert.Equal(new[] { MROTaskOwnerMetaClass.MROCLS_MRO_TASKOWNER_UID }, taskOwnerClass.ClassificationIDs);
            Assert.Contains("PLANNED_END", factory.MetaClass(MROJobMetaClass.UID).MetaProperties.Select(p => p.Name));
            // The state list is the factory's only selective list, and its keys equal the
            // TaskState values in enum order.
            var state = (SelectiveList)factory.Objects.Single(o => o is SelectiveList);
            Assert.Equal(new Guid("986BEFDE-6A88-4209-A747-A0D7E4055E12"), state.UID);
            Assert.Equal(Enum.GetValues(typeof(TaskState)).Cast<int>(), state.Items.Keys);

            // Applying the definitions a second time is expected to add no objects.
            host.Environment.ApplySystemDefinitions(host.Plugin.SystemDefinitionsProvider);
            Assert.Equal(objects.Count, host.Factory.Objects.Count());
            Assert.True(host.Environment.TryGetSystemObject(MROPlugin.ID, out BaseClass plugin));
            Assert.Equal("MRO", plugin.Name);
            // The German and English descriptions are both expected to contain the same English
            // text.
            host.Environment.LanguageManager.TryGetLanguageIndex("de", out int de);
            host.Environment.LanguageManager.TryGetLanguageIndex("en", out int en);
            Assert.Contains("Maintenance Repair Overhaul", plugin.InternationalDescription(de));
            Assert.Contains("Maintenance Repair Overhaul", plugin.InternationalDescription(en));
            var relationship = host.Factory.Objects.OfType<Relationship>().Single();
            // The relationship's source, target and relation-data properties hold MetaClass
            // instances, hence Same. The reference's source property holds the task owner class's
            // UID, hence Equal.
            Assert.Same(factory.MetaClass(MROTaskMetaClass.UID), relationship[SystemStrings.META_SOURCE_CLASS_ID].GetValue());
            Assert.Same(factory.MetaClass(MROTaskMetaClass.UID), relationship[SystemStrings.META_TARGET_CLASS_ID].GetValue());
            Assert.Same(factory.MetaClass(MROTaskSequenceRelationDataMetaClass.UID), relationship[SystemStrings.RELMC_PROPERTY_RELDATACLASSID].GetValue());
            var reference = host.Factory.Objects.OfType<Reference>().Single();
            Assert.Equal(MROTaskOwnerMetaClass.UID, reference[SystemStrings.REF_PROPERTY_META_SOURCE_OBJECT].GetValue());
        }

        [Fact]
        public void SystemMetaClassesAreCreatedAsTheirRuntimeClasses()
        {
            var host = new Host();
            var definitions = host.Environment.InstalledDefinitions.Single();
            var expected = new[]
            {
                Tuple.Create(MROJobMetaClass.UID, typeof(Job)),
                Tuple.Create(MROTaskOwnerMetaClass.UID, typeof(TaskOwner)),
                Tuple.Create(MROWorkpackageMetaClass.UID, typeof(WorkPackage)),
                Tuple.Create(MROCommissioningWorkpackageMetaClass.UID, typeof(WorkPackage)),
                Tuple.Create(MROTaskMetaClass.UID, typeof(Task)),
                Tuple.Create(MROCommissioningInfoMetaClass.UID, typeof(Task)),
                Tuple.Create(MROCommissioningTaskMetaClass.UID, typeof(CommissioningTask)),
                Tuple.Create(MROProgressTaskMetaClass.UID, typeof(ProgressReportingTask)),
            };
            // For each pair, the installed definitions give the runtime type's full name, and
            // CreateObject returns exactly that type. The commissioning work package and
            // commissioning info classes map to the general WorkPackage and Task.
            foreach (var pair in expected)
            {
                MetaClass metaClass = host.Factory.MetaClass(pair.Item1);
                Assert.Equal(pair.Item2.FullName, definitions.SystemRuntypeName(metaClass));
                Assert.IsType(pair.Item2, host.Factory.CreateObject(metaClass));
            }
            // The MRO base class has no runtime name, and a null meta class gives null rather than
            // throwing. The sequence relation data class yields the kernel's RelationData.
            Assert.Null(definitions.SystemRuntypeName(host.Factory.MetaClass(MROMetaClass.UID)));
            Assert.Null(definitions.SystemRuntypeName(null));
            Assert.IsType<RelationData>(host.Factory.CreateObject(host.Factory.MetaClass(MROTaskSequenceRelationDataMetaClass.UID)));
        }

        [Fact]
        public void CodeSnippetMenu()
        {
            // There is one root menu, "MRO", with an image and three items in this order. Each
            // item's snippet is checked only for one member name it must contain.
            var root = new Host().Plugin.GetMenuItems().Single();
            Assert.Equal("MRO", root.Text);
            Assert.NotNull(root.Image);
            Assert.Equal(new[] { "Implement ITaskOwner", "Implement ITask", "Implement IConcatenatedTask" }, root.Items.Select(i => i.Key));
            Assert.All(root.Items, item => Assert.NotNull(item.Image));
            Assert.Contains("TaskChildren()", root.GetItem("Implement ITaskOwner").GetCodeSnippet());
            Assert.Contains("GetTaskOwnerLinkName()", root.GetItem("Implement ITask").GetCodeSnippet());
            Assert.Contains("Successors()", root.GetItem("Implement IConcatenatedTask").GetCodeSnippet());
            // GetItem returns null for a key that is not present. Constructing an item with an
            // empty key throws ArgumentNullException.
            Assert.Null(root.GetItem("Implement IJob"));
            Assert.Throws<ArgumentNullException>(() => new MROCodeSnippetMenuItem(""));
        }
    }
}
