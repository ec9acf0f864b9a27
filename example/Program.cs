/*
 * Runs the library as a bare WPF shell: Main creates the Application, lets ExampleBootstrapper do
 * its setup through Run, then starts the message loop.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Threading;
using WelbeLio.App;

namespace WelbeLio.Example
{
    /// <summary>
    /// The shortest shell host: the library's parts, no catalog of its own, a plain window.
    /// </summary>
    public class ExampleBootstrapper : BaseBootstrapper
    {
        public ExampleBootstrapper(string[] commandLineArguments) : base(commandLineArguments)
        {
        }

        protected override void ConfigureHost()
        {
            AppCore.HostProcess = VCHostProcess.PELVOVANShell;
            // Dispatcher.CurrentDispatcher belongs to whichever thread calls ConfigureHost, and
            // that dispatcher becomes AppCore.UIDispatcher for all code that reads it.
            AppCore.UIDispatcher = Dispatcher.CurrentDispatcher;
        }

        protected override void ConfigureHostCatalogs(AggregateCatalog aggregateCatalog)
        {
        }

        protected override Window CreateShell()
        {
            return new Window { Title = "WelbeLio example" };
        }
    }

    public static class Program
    {
        /// <summary>
        /// WPF needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application();
            new ExampleBootstrapper(args).Run();
            // Blocks here until the application shuts down.
            application.Run();
        }
    }
}
