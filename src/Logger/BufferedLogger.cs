using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;

namespace WelbeLio.Logger
{
    /// <summary>
    /// Keeps log entries in memory and appends them to &lt;process name&gt;.log in the application's
    /// base directory on Flush. BaseBootstrapper composes it as the ILogger.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class BufferedLogger : ILogger
    {
        private readonly List<string> _buffer = new List<string>();

        public void Log(string message, Category category, Priority priority)
        {
            lock (_buffer)
            {
                _buffer.Add(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}", DateTime.Now, category, priority, message));
            }
        }

        public void Flush()
        {
            lock (_buffer)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Process.GetCurrentProcess().ProcessName + ".log");
                File.AppendAllLines(path, _buffer);
                _buffer.Clear();
            }
        }
    }
}
