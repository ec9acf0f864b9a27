using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using WelbeLio.App;
using WelbeLio.Logger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelbeLio.Tests
{
    /// <summary>
    /// What BaseBootstrapper does for AppCore.ApplicationService, over a TypeCatalog of the parts a
    /// test needs (WelbeLio.dll as a whole cannot be catalogued under Mono), with BufferedLogger
    /// composed as the ILogger.
    /// </summary>
    internal class TestApplicationService : IApplicationService
    {
        public CompositionContainer Container { get; }

        private TestApplicationService(Type[] parts)
        {
            Container = new CompositionContainer(new TypeCatalog(parts.Concat(new[] { typeof(BufferedLogger) })));
            Container.ComposeExportedValue<ILogger>(Container.GetExportedValue<BufferedLogger>());
        }

        public static TestApplicationService Install(params Type[] parts)
        {
            var service = new TestApplicationService(parts);
            AppCore.ApplicationService = service;
            return service;
        }

        public T GetInstanceOf<T>() => Container.GetExportedValue<T>();

        public List<T> GetManyInstancesOf<T>() => Container.GetExportedValues<T>().ToList();
    }
}

namespace WelbeLio.Tests
{
    /// <summary>
    /// An ILogger that keeps what it is given, for tests that check what was logged.
    /// </summary>
    internal class RecordingLogger : ILogger
    {
        public List<string> Messages { get; } = new List<string>();

        public void Log(string message, Category category, Priority priority) => Messages.Add(message);

        public void Flush() { }
    }

    /// <summary>
    /// The product's data folder, which the installer makes on Windows; tests make it and remove it.
    /// </summary>
    internal static class ProductData
    {
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Sony Corporation", "PELVOVAN Care");

        public static void Create() => Directory.CreateDirectory(Folder);

        public static void Remove() => Directory.Delete(Path.GetDirectoryName(Folder), true);
    }
}
