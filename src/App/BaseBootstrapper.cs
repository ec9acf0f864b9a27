/*
 * Starts a WPF application on top of a MEF CompositionContainer and loads plugins into it in the
 * background. The constructor sets up theme resources, an assembly-resolve hook that probes a
 * Libraries folder, a plugin thread and a signaled wait handle in AppCore.PropertyBag. Run builds
 * the container over one AggregateCatalog, lets the subclass configure the host and add catalogs,
 * registers a default logger if needed, creates the shell and starts the plugin thread before
 * showing it. That thread resets the wait handle, adds each plugin's assemblies to the same
 * catalog, runs module initializers after each one, and sets the handle again when done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using WelbeLio.App;
using WelbeLio.Logger;
using WelbeLio.Plugins;
using WelbeLio.PubSub;
using MiteVel.Common.Framework;
using System.Windows;

namespace WelbeLio.App
{  
  /// <summary>
  /// Run assigns the instance to AppCore.ApplicationService, after which other code resolves parts
  /// through the GetInstanceOf methods.
  /// </summary>
  public abstract class BaseBootstrapper : IApplicationService
  {
    public string[]         CommandLineArguments { get; set; }
    /// <summary>
    /// Null until Run calls ConfigureDefaultCatalogs; Logger and the GetInstanceOf methods read it,
    /// so they work only after that point.
    /// </summary>
    public CompositionContainer Container { get; private set; }

    /*
     * Private members
     */
    private AggregateCatalog                                    _catalog;
    /// <summary>
    /// Created in the constructor but started only by BeginPluginInitialization once a shell
    /// exists; TerminateProcesses checks IsAlive because loading may still be running at exit.
    /// </summary>
    private Thread                                              _pluginInitializationThread;
    /// <summary>
    /// Keyed by file name with ".dll" appended; the resolve handler locks this dictionary, and that
    /// lock also covers _unresolvedAssemblies.
    /// </summary>
    private Dictionary<string, Assembly>                        _resolvedAssemblies;
    /// <summary>
    /// Names that failed once; the handler answers them with null at once instead of probing the
    /// disk again.
    /// </summary>
    private readonly List<string> _unresolvedAssemblies;
    private ILogger                                             _logger;
    /// <summary>
    /// Resolved on the plugin thread before loading starts and used by every LoadPluginAspect call;
    /// null until then.
    /// </summary>
    private ModuleInitializer _moduleInitializer;

    /// <summary>
    /// Called from Run on the same aggregate catalog the container was built on, so catalogs added
    /// here become visible to the container.
    /// </summary>
    protected abstract void ConfigureHostCatalogs(AggregateCatalog aggregateCatalog);
    protected abstract void ConfigureHost();
    protected abstract Window  CreateShell();

    protected BaseBootstrapper(string[] commandLineArguments)
    {
      CommandLineArguments    = commandLineArguments;
      _catalog                = new AggregateCatalog();
      _resolvedAssemblies     = new Dictionary<string, Assembly>();
      _unresolvedAssemblies   = new List<string>();

        // Loads the resource set once at construction; the preference-change handler below reloads
        // it later.
        LoadResources.LoadNormalOrHighContrastResources(LoadResources.Mode.Embedded);

      SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;

      // IsBackground lets the process end without waiting for plugin loading to finish.
      _pluginInitializationThread = new Thread(InitializePluginsInThread)
                                      {
                                         IsBackground = true,
                                         Name = "MiteVel Plugin Initialization Thread",
                                         Priority = ThreadPriority.BelowNormal,
                                      };
      // The handle starts signaled; InitializePluginsInThread resets it while loading and sets it
      // in its finally block, so code waiting on the PLUGINS_LOADING entry blocks only during
      // loading.
      AppCore.PropertyBag.Add(MiteVelStrings.PLUGINS_LOADING, new EventWaitHandle(true, EventResetMode.ManualReset));

      //capture shutdown events
      System.Windows.Application.Current.Exit += TerminateProcesses;
      // Registered before Run so that assemblies needed by the host or plugins can be found in the
      // Libraries folder.
      AppDomain.CurrentDomain.AssemblyResolve += ResolveCommonAssemblies;
    }

    void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
    {
        // Compares the category's enum name as text; any category other than Color triggers a
        // reload.
        if (e.Category.ToString() != "Color")
        {
            LoadResources.LoadNormalOrHighContrastResources(LoadResources.Mode.Embedded);
        }
    }

    /// <summary>
    /// Turns the requested name into "&lt;simple name&gt;.dll" under BaseDirectory\Libraries, loads
    /// it once and caches it; names not found are remembered and answered with null, as is any
    /// exception.
    /// </summary>
    private Assembly ResolveCommonAssemblies(object sender, ResolveEventArgs args)
    {
      lock (_resolvedAssemblies)
      try
      {
        string assemblyNameToResolve = string.Empty;
        if (args.Name.IndexOf(',') != -1)
        {
          assemblyNameToResolve = args.Name.Substring(0, args.Name.IndexOf(','));
          assemblyNameToResolve += ".dll";
        }
        else//hm, ok, no strong naming, just try to find it as a dll
        {
          assemblyNameToResolve = args.Name + ".dll";
        }
        if (!string.IsNullOrEmpty(assemblyNameToResolve) && _unresolvedAssemblies.Contains(assemblyNameToResolve))
        {
          return null;
        }
        if (!string.IsNullOrEmpty(assemblyNameToResolve) && !_resolvedAssemblies.ContainsKey(assemblyNameToResolve))
        {
          string path = AppDomain.CurrentDomain.BaseDirectory;
          path = Path.Combine(path, "Libraries");
          path = Path.Combine(path, assemblyNameToResolve);
          // If the file is absent nothing is cached, so TryGetValue below fails and the name goes
          // into _unresolvedAssemblies.
          if (File.Exists(path))
          {
            // If LoadFrom throws, the catch returns null without recording the name, so a later
            // request tries the file again.
            _resolvedAssemblies.Add(assemblyNameToResolve, Assembly.LoadFrom(path));              
          }
        }
        
        Assembly assemblyToCache;
        if (!string.IsNullOrEmpty(assemblyNameToResolve) && _resolvedAssemblies.TryGetValue(assemblyNameToResolve, out assemblyToCache))
        {
          return assemblyToCache;
        }
        
        if (!string.IsNullOrEmpty(assemblyNameToResolve))
        {
          _unresolvedAssemblies.Add(assemblyNameToResolve);
        }        
        return null;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Order matters: the container exists before ConfigureHost, the unhandled-exception hook is
    /// added before host code runs, and plugin loading starts only after the shell and the
    /// StateManager it locks on are set up.
    /// </summary>
    public void Run()
    {
      try
      {
        AppCore.ApplicationService = this;

        ConfigureDefaultCatalogs(_catalog);

        AppDomain.CurrentDomain.UnhandledException += LogUnhandledExceptions;

        ConfigureHost();                

        // When validation returns false, Run returns without creating a shell; the base
        // implementation always returns true.
        if (ValidateRunningHostProcesses())
        {
          ConfigureHostCatalogs(_catalog);
          // Runs after the host catalogs are added so a host-supplied ILogger export is kept
          // instead of the default.
          ConfigureDefaultServices();

          Shell = CreateShell();
          if (Shell != null)
          {
            // Set before BeginPluginInitialization because PluginInitialization uses
            // AppCore.StateManager for the container lock.
            AppCore.StateManager = new StateManager.StateManager();

            AppDomain.CurrentDomain.ProcessExit += CleanUp;

            // Started before the shell is shown, so the window appears while plugins keep loading
            // in the background.
            BeginPluginInitialization();
            System.Windows.Application.Current.MainWindow = Shell;
            System.Windows.Application.Current.MainWindow.Show();
          }
          else
          {
            // Without a shell there is nothing to run; Shutdown followed by Environment.Exit(0)
            // ends the process with exit code 0.
            System.Windows.Application.Current.Shutdown();
            Environment.Exit(0);
          }
        }
      }
      catch (Exception e)
      {
        Logger.Log(e.Message, Category.Exception, Priority.High);
      }
    }

    /// <summary>
    /// Resolved from the container on first read and cached in _logger; a subclass can set it
    /// earlier through the protected setter.
    /// </summary>
    public ILogger Logger
    {
      get
      {
        return _logger ??
              (_logger = Container.GetExportedValue<ILogger>());
      }
      protected set { _logger = value; }
    }

    protected Window Shell { get; private set; }

    /// <summary>
    /// MEF's GetExportedValue throws when there is not exactly one matching export;
    /// GetManyInstancesOf returns all matches instead.
    /// </summary>
    public T GetInstanceOf<T>()
    {
      return Container.GetExportedValue<T>();
    }
    public T GetInstanceOf<T>(string contractName)
    {
      return Container.GetExportedValue<T>(contractName);
    }
    /// <summary>
    /// Returns the lazy export with its metadata; the part is created only when Value is first
    /// read.
    /// </summary>
    public Lazy<T, TMetadata> GetInstanceOf<T, TMetadata>(string contractName)
    {
      return Container.GetExport<T, TMetadata>(contractName);
    }

    public List<T> GetManyInstancesOf<T>()
    {
      return Container.GetExportedValues<T>().ToList();
    }

    /// <summary>
    /// Runs on WPF application exit: stops plugin loading if still running, publishes the shutdown
    /// command, and flushes the logger last, after same-thread and UI-thread subscribers have run.
    /// </summary>
    private void TerminateProcesses(object sender, ExitEventArgs e)
    {
      if (_pluginInitializationThread.IsAlive)
      {
        _pluginInitializationThread.Abort();
      }

      CrossModuleCommunication<CrossPluginCommandXME>.Publish(new CrossPluginCommandXME
      {
        Command = MiteVelStrings.SHUT_DOWN_APP
      });

      // Reads the field, not Logger, so exiting never resolves a logger from the container just to
      // flush it.
      if (_logger != null)
      {
        _logger.Flush();
      }
    }
    private void ConfigureDefaultCatalogs(AggregateCatalog aggregateCatalog)
    {
      // Seeds the catalog with this assembly's parts; because the container wraps the same
      // aggregate catalog, catalogs added later become visible to it.
      aggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(BaseBootstrapper).Assembly));
      Container = new CompositionContainer(aggregateCatalog);
    }
    /// <summary>
    /// Subclasses override this to stop startup; false skips catalogs, services and the shell.
    /// </summary>
    protected virtual bool ValidateRunningHostProcesses()
    {
      return true;
    }
    protected virtual void ConfigureDefaultServices()
    {
      // Registers the container's BufferedLogger export as ILogger only when nothing exports
      // ILogger yet.
      if (Container.GetExports<ILogger>().Count() == 0)
      {
        Container.ComposeExportedValue<ILogger>(Container.GetExportedValue<BufferedLogger>());
      }
    }
    /// <summary>
    /// Registered in Run only when a shell was created.
    /// </summary>
    private void CleanUp(object sender, EventArgs e)
    {
      SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
      AppCore.WcfHosts.Shutdown();
    }

    private void LogUnhandledExceptions(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
    {
      Exception ex = (Exception)unhandledExceptionEventArgs.ExceptionObject;
      LogExceptionDetails(ex);
    }
    /// <summary>
    /// Logs message, module, method, source and stack trace, then recurses into InnerException, so
    /// a chain of three exceptions yields three blocks separated by the inner-exception marker.
    /// </summary>
    private void LogExceptionDetails(Exception e)
    {
      Logger.Log("LogExceptionDetails: " + e.Message, Category.Exception, Priority.High);
      Logger.Log("LogExceptionDetails: " + e.TargetSite.Module.Name, Category.Exception, Priority.High);
      Logger.Log("LogExceptionDetails: " + e.TargetSite.Name, Category.Exception, Priority.High);
      Logger.Log("LogExceptionDetails: " + e.Source, Category.Exception, Priority.High);
      Logger.Log("LogExceptionDetails: " + e.StackTrace, Category.Exception, Priority.High);
      if (e.InnerException != null)
      {
        Logger.Log("----->> Inner exception:", Category.Exception, Priority.High);
        LogExceptionDetails(e.InnerException);
      }
    }

    private void BeginPluginInitialization()
    {
      // The aggregate catalog travels as the thread argument and is cast back in
      // InitializePluginsInThread.
      _pluginInitializationThread.Start(_catalog);
    }

    private void InitializePluginsInThread(object data)
    {
      EventWaitHandle pluginWaitHandle = (EventWaitHandle)AppCore.PropertyBag[MiteVelStrings.PLUGINS_LOADING];
      // Reset before any work so waiters block until loading ends.
      pluginWaitHandle.Reset();

      // Resolved first because LoadPluginAspect calls _moduleInitializer.Initialize after each
      // assembly.
      _moduleInitializer = Container.GetExportedValue<ModuleInitializer>();
      _moduleInitializer.CommandLineArguments = CommandLineArguments;

      try
      {
        PluginInitialization((AggregateCatalog)data);
      }
      catch (CompositionContractMismatchException e)
      {
        if (Logger != null)
        {
          Logger.Log(e.Message, Category.Exception, Priority.Low);
        }
      }
      finally
      {
        pluginWaitHandle.Set();
      }
    }

    /// <summary>
    /// this should be overriden and control the approach the developer would like to adopt in loading plugins
    /// </summary>
    protected virtual void PluginInitialization(AggregateCatalog aggregateCatalog)
    {
      // Used only to time the wait for the container lock; it is reset just before each wait.
      DateTime now = DateTime.Now;
      bool waited;

      // Each plugin supplies two assembly paths, FullNameBL then FullNamePL, loaded in that order
      // into the shared catalog.
      FeaturesLoader featuresLoader = new FeaturesLoader(Logger);
      featuresLoader.PopulatePlugins();

      foreach (var plugin in featuresLoader.Plugins)
      {
        waited = false;
        // Only for these two host process values does loading take the StateManager's MEF
        // container lock; other hosts load plugins without it.
        if (AppCore.HostProcess == VCHostProcess.PELVOVANShell || AppCore.HostProcess == VCHostProcess.VCSystemTray)
        {
          now = DateTime.Now;
          waited = true;
          // Spins until the wait handle is acquired and LockMEFContainer(this) succeeds, so no
          // other holder changes the container while this plugin's catalogs are added.
          while (!AppCore.StateManager.MEFContainerLock.WaitOne() || AppCore.StateManager.LockMEFContainer(this) == false)
          {
          }
        }
        if (waited)
        {
          // Example: a 40 ms wait logs "Waited 40 ms in Loader" at Debug level.
          Logger.Log(string.Format("Waited {0} ms in Loader", (DateTime.Now - now).TotalMilliseconds), Category.Debug, Priority.Low);
        }

        LoadPluginAspect(plugin.FullNameBL, plugin.PluginName, aggregateCatalog);
        LoadPluginAspect(plugin.FullNamePL, plugin.PluginName, aggregateCatalog);

        //now we're done loading the plugin and we can let others go
        AppCore.StateManager.LockMEFContainer(null);
      }

      // After every plugin is loaded, one event targets ModuleInitializer and a second marks
      // loading and initialization as complete.
      CrossModuleCommunication<PluginLoadXME>.Publish(new PluginLoadXME
                                                        {
                                                          EventTarget = "ModuleInitializer",
                                                          LoadEvent = true,
                                                        });
      CrossModuleCommunication<PluginLoadXME>.Publish(new PluginLoadXME
      {
        LoadEvent = true,
        InitializedEvent = true,
      });
    }
    /// <summary>
    /// The attribute lets the catch blocks below also receive corrupted-state exceptions, so such a
    /// failure in one plugin is logged.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void LoadPluginAspect(string pluginPath, string pluginName, AggregateCatalog aggregateCatalog)
    {
      // A null or empty path means the plugin has no assembly for this aspect.
      if (string.IsNullOrEmpty(pluginPath))
      {
        return;
      }
      try
      {
        // A missing file is skipped without a log entry.
        if (File.Exists(pluginPath))
        {
          Assembly target = Assembly.LoadFrom(pluginPath);
          if (target == null)
          {
            Logger.Log(string.Format("Unable to load {0}!", pluginPath), Category.Exception, Priority.High);
            return;
          }

          Logger.Log(string.Format("Loaded {0}", pluginPath), Category.Debug, Priority.Low);
          var pluginCatalog = new AssemblyCatalog(target);
          Logger.Log("Assembly catalog created", Category.Debug, Priority.Low);
          try
          {
            // Adding to the aggregate catalog makes the plugin's parts visible in Container before
            // GetExports below; a failure is logged and loading continues.
            aggregateCatalog.Catalogs.Add(pluginCatalog);
            Logger.Log("Assembly catalog added to container", Category.Debug, Priority.Low);
          }
          catch (Exception e)
          {
            Logger.Log("LoadPluginAspect: " + e.Message, Category.Exception, Priority.High);
          }
          // Collects every IModuleInit export in the container, including earlier plugins', and
          // passes them all to the initializer; the logged count is that total.
          var moduleInits = Container.GetExports<IModuleInit>();

          Logger.Log(string.Format("Found {0} modules to initialize", moduleInits.Count()), Category.Debug, Priority.Low);
          _moduleInitializer.Initialize(moduleInits);
        }
      }
      catch (ReflectionTypeLoadException e)
      {
        if (Logger != null)
        {
          Logger.Log(string.Format("ReflectionTypeLoaderException on plugin {0}", pluginName), Category.Debug, Priority.Low);

          Logger.Log("=====================================", Category.Debug, Priority.Low);
          int exIdx = 1;
          // Entries are numbered from 1, e.g. "Exception 1: ...", between two separator lines.
          foreach (Exception ie in e.LoaderExceptions)
          {
            Logger.Log(string.Format("Exception {0}: {1}", exIdx++, ie.Message), Category.Warning, Priority.Low);
          }
          Logger.Log("=====================================", Category.Debug, Priority.Low);
        }
      }
      catch (Exception e)
      {
        if (Logger != null)
        {
          Logger.Log(string.Format("General Exception on plugin {0}", pluginPath), Category.Debug, Priority.Low);
          Logger.Log(e.Message, Category.Warning, Priority.Low);
        }
      }
    }
  }
}
