/*
 * Obsolete MEF export attribute for IModuleInit parts that publishes an initialization policy as
 * export metadata. The four constructors cover each combination of an optional contract name and
 * an optional policy, and whenever the policy is omitted it becomes Delayed.
 */
using System;
using System.ComponentModel.Composition;

namespace WelbeLio.Plugins
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    [Obsolete("Modules are now initialized as they are loaded.")]
    public class ModuleInitExportAttribute : ExportAttribute
    {
        public ModuleInitExportAttribute()
            : base(typeof(IModuleInit))
        {
            InitializationPolicy = ModuleInitializationPolicy.Delayed;
        }

        public ModuleInitExportAttribute(ModuleInitializationPolicy initializationPolicy)
            : base(typeof(IModuleInit))
        {
            InitializationPolicy = initializationPolicy;
        }

        public ModuleInitExportAttribute(string contractName)
            : base(contractName, typeof(IModuleInit))
        {
            InitializationPolicy = ModuleInitializationPolicy.Delayed;
        }

        public ModuleInitExportAttribute(string contractName, ModuleInitializationPolicy initializationPolicy)
            : base(contractName, typeof(IModuleInit))
        {
            InitializationPolicy = initializationPolicy;
        }

        /// <summary>
        /// Being public and settable, it can also be given as a named argument where the attribute
        /// is applied, and that value replaces the one the constructor set.
        /// </summary>
        public ModuleInitializationPolicy InitializationPolicy { get; set; }
    }
}
