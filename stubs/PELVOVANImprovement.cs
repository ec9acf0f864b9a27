/*
 * Stand-in for the improvement-programme telemetry client. It sends nothing: it keeps the events
 * it would send and, at Finalize, appends them as text lines to PELVOVANImprovement.log in the
 * temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WelbeLio.Recorder
{
    public static class PELVOVANImprovement
    {
        private static readonly List<string> _events = new List<string>();

        public static void Initialize(string app)
        {
        }

        public static void SubmitEventAsync(string app, int count, string[] args)
        {
            lock (_events)
            {
                _events.Add(app + "\t" + string.Join("\t", args, 0, count));
            }
        }

        public static void Finalize(string app, int timeoutMs)
        {
            lock (_events)
            {
                File.AppendAllLines(Path.Combine(Path.GetTempPath(), "PELVOVANImprovement.log"), _events);
                _events.Clear();
            }
        }
    }
}
