/*
 * Initializes plugin modules supplied by MEF on a background thread, repeating each time
 * composition delivers new ones, until a load-complete message arrives. OnImportsSatisfied
 * snapshots the modules not yet created into NewModules and signals an AutoResetEvent. The worker
 * thread started by InitializeModules waits on that event and runs ConfigureLocalization, then
 * Initialize, on each module not yet initialized. A PluginLoadXME aimed at this class clears the
 * loop flag and signals once more. The thread then makes a final pass, publishes any command-line
 * arguments and announces completion with its own PluginLoadXME. Initialize does the same work
 * synchronously for a caller-supplied set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelbeLio.Logger;
using WelbeLio.Plugins;
using WelbeLio.PubSub;
using WelbeLio.WcfAction;

namespace WelbeLio.App
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export()]
    public class ModuleInitializer : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Loop flag for the worker thread. It is cleared only by SignalPluginsLoaded and never set
        /// back.
        /// </summary>
        private bool _initialize = true;
        private Thread _initializeThread;
        /// <summary>
        /// Auto-reset, so several Sets before the thread waits collapse into one wake-up. That is
        /// enough because each pass rereads the latest NewModules.
        /// </summary>
        private readonly AutoResetEvent _notifyNewModule;

        [Import()]
        private ILogger _logger;

        [Import()]
        private IWcfActionContract _action;

        [ImportMany(AllowRecomposition = true)]
        private IEnumerable<Lazy<IModuleInit>> _modules;
        private IEnumerable<Lazy<IModuleInit>> _newModules;
        public IEnumerable<Lazy<IModuleInit>> NewModules
        {
            get { return _newModules; }
            set { lock (this) { _newModules = value; } }
        }

        public ModuleInitializer()
        {
            _notifyNewModule = new AutoResetEvent(false);
            CrossModuleCommunication<PluginLoadXME>.Subscribe(SignalPluginsLoaded, DispatchThread.SameAsCallingThread);
        }

        private void SignalPluginsLoaded(PluginLoadXME obj)
        {
            // The completion message this class publishes has InitializedEvent set, so it never
            // enters this branch.
            if ((obj.EventTarget == "ModuleInitializer") && (!obj.InitializedEvent) && (obj.LoadEvent == true))
            {
                _initialize = false;
                _notifyNewModule.Set();
            }
        }
        
        public string[] CommandLineArguments { get; set; }

        public void OnImportsSatisfied()
        {
            // Runs on first composition and on each recomposition. Modules whose Lazy value
            // already exists are left out, so each snapshot holds only modules not yet created.
            _newModules = _modules.Where(m => !m.IsValueCreated).ToArray();
            _notifyNewModule.Set();
        }

        /// <summary>
        /// Called from the main app thread once the main window is opened to initialize all new modules (e.g. plugins).
        /// </summary>
        public void InitializeModules()
        {
            _initializeThread = new Thread(InitializeInThread) { IsBackground = true, Priority = ThreadPriority.BelowNormal, Name = "VC Module Initializer"};
            _initializeThread.Start();
        }

        /// <summary>
        /// Pass off the initialization of new modules to its own thread.
        /// </summary>
        private void InitializeInThread()
        {
            var hostProcessValidationTask = new Action(ValidateForRunningUpdates);
            Task.Factory.StartNew(hostProcessValidationTask);
            while (_initialize)
            {
                _notifyNewModule.WaitOne();
                InitializeNewModules();
            }
            // Final pass after the loop, for modules delivered together with the stop signal.
            // Modules already initialized are skipped by the IsInitialized check.
            InitializeNewModules();

            CrossModuleCommunication<PluginLoadXME>.Publish(new PluginLoadXME() { LoadEvent = true, InitializedEvent = true });
        }

        /// <summary>
        /// Performs the real initialization work.
        /// </summary>
        private void InitializeNewModules()
        {            
            var newModules = NewModules;

            _logger.Log(string.Format("Initializing {0} modules", newModules.Count()), Category.Debug, Priority.Low);

            foreach (Lazy<IModuleInit> module in newModules)
            {
                // Reading Value creates the module instance if needed. The check stops a module
                // that appears in two snapshots from being initialized twice.
                if (module.Value.IsInitialized == false)
                {
                    DateTime initializeTime = DateTime.Now;
                    _logger.Log(string.Format("Initializing {0}", module.Value.GetType()), Category.Debug, Priority.None);
                   
                    module.Value.ConfigureLocalization();
                    
                    module.Value.Initialize();
                    _logger.Log(string.Format("Initialization took {0} ms", (DateTime.Now - initializeTime).TotalMilliseconds), Category.Debug, Priority.None);
                }
            }

            // Arguments are published only after the loop has been told to stop. They are then
            // cleared, so the final pass does not publish them again.
            if (!_initialize && CommandLineArguments != null && CommandLineArguments.Length > 0)
            {
              HandleCommandlineArguments();
              CommandLineArguments = null;
            }
        }

        private void ValidateForRunningUpdates()
        {
            // Arguments are set only when the host is PELVOVANShell and _action reports that
            // feature running; otherwise they are left unchanged.
            if (AppCore.HostProcess == VCHostProcess.PELVOVANShell)
            {
                if (_action != null && _action.IsActionRunning(MiteVelStrings.MANAGEMYUPDATE_FEATURE_NAME))
                {
                    CommandLineArguments = new string[] { "-ViewManageMyUpdate" };
                }
            }
        }

        private void HandleCommandlineArguments()
        {
            _logger.Log("Processing command line parameters", Category.Debug, Priority.Low);
            var message = new CommandLineParametersXME() { CommandLineParameters = CommandLineArguments };
            CrossModuleCommunication<CommandLineParametersXME>.Publish(message);
        }
        
       public void Initialize(IEnumerable<Lazy<IModuleInit>> inits)
        {
            // Reading Value in this filter creates every module instance, including those that are
            // then skipped.
            _newModules = inits.Where(m => !m.Value.IsInitialized).ToArray();
            foreach (Lazy<IModuleInit> m in _newModules)
            {
                m.Value.ConfigureLocalization();
                m.Value.Initialize();
            }
            ValidateForRunningUpdates();

            if (CommandLineArguments != null && CommandLineArguments.Length > 0)
            {
                HandleCommandlineArguments();
            }
        }
    }
}
