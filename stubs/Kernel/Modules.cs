// Stand-in for the data kernel that loads the MRO plug-in (see README.md): what a module hands the kernel,
// its plug-in and code-snippet contracts and its system definitions.
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Injection
{
    public interface ICyvivexPlugin
    {
        void Initialize(CYVIVEXEnvironment environment);
        bool Initialized();
        void Terminate();
    }

    public interface ICyvivexModule
    {
        Data.ISystemDefinitionProvider SystemDefinitionsProvider { get; }
    }

    public interface ICodeSnippetProvider
    {
        ICodeSnippetMenuItem[] GetMenuItems();
    }

    public interface ICodeSnippetMenuItem
    {
        string Key { get; }
        string Text { get; }
        bool Enabled { get; }
        System.Drawing.Image Image { get; }
        System.Drawing.Color? ImageTransparentColor { get; }
        ICodeSnippetMenuItem[] Items { get; }
        string GetCodeSnippet();
        ICodeSnippetMenuItem GetItem(string key);
    }
}

namespace CYVIVEX.Data
{
    public interface ISystemDefinitionProvider
    {
        Guid ModuleID { get; }
        IEnumerable<ISystemDefinitions> Definitions { get; }
    }

    public abstract class SystemDefinitionProviderBase : ISystemDefinitionProvider
    {
        private readonly ISystemDefinitions[] definitions;

        protected SystemDefinitionProviderBase(ISystemDefinitions[] definitions)
        {
            this.definitions = definitions;
        }

        public abstract Guid ModuleID { get; }

        public IEnumerable<ISystemDefinitions> Definitions => definitions;
    }

    /// <summary>
    /// One versioned set of a module's system definitions.
    /// </summary>
    public interface ISystemDefinitions
    {
        Version Version { get; }
        CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment);
        CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment);
        CYVIVEXClassList<MetaClass> DefineSystemMetaClasses(CYVIVEXEnvironment environment);
        CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment);
        /// <summary>
        /// The full name of the class that objects of the meta class are created as, or null.
        /// </summary>
        string SystemRuntypeName(MetaClass metaClass);
        void UpdateSystemContent(CYVIVEXEnvironment environment);
    }

    public abstract class SystemDefinitionsBase : ISystemDefinitions
    {
        public abstract Version Version { get; }
        public abstract CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment);
        public abstract CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment);
        public abstract CYVIVEXClassList<MetaClass> DefineSystemMetaClasses(CYVIVEXEnvironment environment);
        public abstract CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment);
        public abstract string SystemRuntypeName(MetaClass metaClass);
        public abstract void UpdateSystemContent(CYVIVEXEnvironment environment);
    }
}
