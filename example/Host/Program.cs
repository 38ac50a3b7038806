// Example host: plays the kernel's part to start the MRO plug-in on the kernel stand-in in stubs/ (see
// README.md). It composes the plug-in with MEF, initializes it, applies its system definitions, shows its
// snippet menu, saves a small task hierarchy and terminates it.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CYVIVEX;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.MRO;
using Generated;

internal static class Program
{
    private static void Main()
    {
        // Disposing the container at the end of the block releases the parts it composed, so all
        // use of the plug-in stays inside this block.
        using (var container = new CompositionContainer(new AssemblyCatalog(typeof(MROPlugin).Assembly)))
        {
            // Single throws unless the assembly exports exactly one ICyvivexPlugin, and each
            // metadata key read below must be present in that export.
            var export = container.GetExports<ICyvivexPlugin, IDictionary<string, object>>().Single();
            var metadata = export.Metadata;
            Console.WriteLine($"Loaded plug-in {metadata["Name"]} ({metadata["Description"]}) {metadata["ID"]}, version {metadata["Version"]}, kernel {metadata["MinimumKernelVersion"]}");

            var environment = new CYVIVEXEnvironment();
            ICyvivexPlugin plugin = export.Value;
            plugin.Initialize(environment);
            // The cast requires the plug-in to implement ICyvivexModule. Definitions are applied
            // before any object is created, because the environment picks a new object's runtime
            // class from the definition sets installed at that moment.
            environment.ApplySystemDefinitions(((ICyvivexModule)plugin).SystemDefinitionsProvider);
            PrintDefinitions(environment);

            foreach (ICodeSnippetMenuItem item in ((ICodeSnippetProvider)plugin).GetMenuItems())
            {
                PrintMenu(item, "");
            }

            SaveHierarchy(environment);
            plugin.Terminate();
            Console.WriteLine($"Terminated: initialized = {plugin.Initialized()}");
        }
    }

    private static void PrintDefinitions(CYVIVEXEnvironment environment)
    {
        // Nothing has been created yet, so these counts cover only the kernel classes and the
        // definitions just applied.
        IEnumerable<BaseClass> objects = environment.CYVIVEXDataFactory().Objects;
        Console.WriteLine($"Installed definitions {string.Join(", ", environment.InstalledDefinitions.Select(d => d.Version))}: "
            + $"{objects.OfType<MetaProperty>().Count()} meta properties, {objects.OfType<SystemClassification>().Count()} classifications, "
            + $"{objects.OfType<SystemDesignMetaClass>().Count()} meta classes, {objects.OfType<SelectiveList>().Count()} selective list");
        // Neither lookup's result is checked, so the plug-in's record must be registered under
        // MROPlugin.ID and "en" must be a known language. The environment lists "de" before "en",
        // so en is 1 here.
        environment.TryGetSystemObject(MROPlugin.ID, out BaseClass record);
        environment.LanguageManager.TryGetLanguageIndex("en", out int en);
        Console.WriteLine($"Plug-in record {record.Name}: {record.InternationalDescription(en)}");
    }

    private static void PrintMenu(ICodeSnippetMenuItem item, string indent)
    {
        // Empty pieces are dropped, so "a\n\nb\n" counts as 2 lines.
        int lines = item.GetCodeSnippet().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
        Console.WriteLine($"{indent}{item.Text} [{item.Image.Width}x{item.Image.Height} image, {lines} snippet lines]");
        foreach (ICodeSnippetMenuItem child in item.Items)
        {
            PrintMenu(child, indent + "  ");
        }
    }

    /// <summary>
    /// A project owner, a work package under it and three tasks of weights 1, 2 and 1 under that; one
    /// task is validated and saved.
    /// </summary>
    private static void SaveHierarchy(CYVIVEXEnvironment environment)
    {
        DataFactory factory = environment.CYVIVEXDataFactory();
        // Without a generated type, the object is created as the runtime class that the installed
        // definitions name for the meta class or its nearest parent. The cast needs that class to
        // be a TaskOwner.
        var project = (TaskOwner)factory.CreateObject(TaskOwner.SystemMetaClass(environment));
        project.Name = "Project";
        project.Save();
        var workPackage = (WorkPackage)factory.CreateObject(WorkPackage.SystemMetaClass(environment));
        workPackage.Name = "Work package";
        workPackage.TASK_OWNER = project;
        workPackage.Save();

        // The generic overload creates exactly the given class, so PlainTask and CheckTask objects
        // can share the Task meta class.
        var plainTask = factory.CreateObject<PlainTask>(Task.SystemMetaClass(environment));
        var checkTask = factory.CreateObject<CheckTask>(Task.SystemMetaClass(environment));
        // The weight is set before the loop because each task's planned finish is derived from it.
        checkTask.WEIGHT = 2;
        var progressTask = (ProgressReportingTask)factory.CreateObject(ProgressReportingTask.SystemMetaClass(environment));
        var start = new DateTime(2027, 3, 1);
        foreach (Task task in new Task[] { plainTask, checkTask, progressTask })
        {
            task.TASK_OWNER = workPackage;
            task.PLANNED_START = start;
            // A task of weight w runs w + 1 days, and each next task starts a day later. Weights
            // 1, 2 and 1 therefore give spans of days 0 to 2, 1 to 4 and 2 to 4 after the first
            // start.
            task.PLANNED_FINISH = start.AddDays(task.WEIGHT + 1);
            task.Save();
            start = start.AddDays(1);
        }

        // The plain task's meta class must define VALUE, and the second Save stores the new
        // validation timestamp.
        plainTask["VALUE"].SetValidationTimestamp(DateTime.Now);
        plainTask.Save();
        foreach (TaskOwner owner in new[] { workPackage, project })
        {
            Console.WriteLine($"{owner.Name}: weight {owner.WEIGHT}, progress {owner.PROGRESS} %, technical status {owner.TECH_STATUS}, "
                + $"organisational status {owner.ORGA_STATUS}, planned {owner.PLANNED_START:yyyy-MM-dd} to {owner.PLANNED_FINISH:yyyy-MM-dd}");
        }
    }
}
