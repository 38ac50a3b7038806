using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CYVIVEX;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.MRO;

namespace MROTests
{
    /// <summary>
    /// Starts the plug-in as the example host does: composed with MEF, initialized in a stand-in
    /// environment, its system definitions applied.
    /// </summary>
    internal sealed class Host
    {
        public Host()
        {
            using (var container = new CompositionContainer(new AssemblyCatalog(typeof(MROPlugin).Assembly)))
            {
                var export = container.GetExports<ICyvivexPlugin, IDictionary<string, object>>().Single();
                Metadata = export.Metadata;
                Plugin = (MROPlugin)export.Value;
            }
            Plugin.Initialize(Environment);
            Environment.ApplySystemDefinitions(((ICyvivexModule)Plugin).SystemDefinitionsProvider);
        }

        public CYVIVEXEnvironment Environment { get; } = new CYVIVEXEnvironment();
        public IDictionary<string, object> Metadata { get; }
        public MROPlugin Plugin { get; }
        public DataFactory Factory => Environment.CYVIVEXDataFactory();

        public TaskOwner Owner(TaskOwner parent = null)
        {
            return Saved((TaskOwner)Factory.CreateObject(TaskOwner.SystemMetaClass(Environment)), parent);
        }

        public CYVIVEX.MRO.WorkPackage WorkPackage(TaskOwner parent = null)
        {
            return Saved((CYVIVEX.MRO.WorkPackage)Factory.CreateObject(CYVIVEX.MRO.WorkPackage.SystemMetaClass(Environment)), parent);
        }

        private static T Saved<T>(T owner, TaskOwner parent) where T : TaskOwner
        {
            owner.TASK_OWNER = parent;
            owner.Save();
            return owner;
        }

        /// <summary>
        /// A new, unsaved task of the generated or runtime class T under the owner.
        /// </summary>
        public T NewTask<T>(TaskOwner owner, double weight = 0, MetaClass metaClass = null) where T : Task
        {
            T task = Factory.CreateObject<T>(metaClass ?? Task.SystemMetaClass(Environment));
            task.TASK_OWNER = owner;
            task.WEIGHT = weight;
            return task;
        }

        public static void Validate(BaseClass task, string propertyName = "VALUE")
        {
            task[propertyName].SetValidationTimestamp(DateTime.Now);
        }

        /// <summary>
        /// The objects that PrepareForSave is raised for, with the staged flag of each raise.
        /// </summary>
        public List<Tuple<BaseClass, bool>> RecordSaves()
        {
            var saves = new List<Tuple<BaseClass, bool>>();
            Environment.GetEventManager().PrepareForSave += (sender, e) => saves.Add(Tuple.Create(sender, e.StagedProcessing));
            return saves;
        }
    }
}
