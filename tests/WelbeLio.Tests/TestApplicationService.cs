using System;
using System.Collections.Generic;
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
}
