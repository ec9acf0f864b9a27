/*
 * Property bag implementing IMetricEntry; ValuesMissing treats a null, empty or whitespace core
 * string as missing.
 */
using System;
using System.Collections.Generic;

namespace WelbeLio.APIs
{
    public class BaseMetricEntry : IMetricEntry
    {
        /// <summary>
        /// Settable here although IMetricEntry exposes only a getter, and not part of the
        /// ValuesMissing check.
        /// </summary>
        public string NewApplicationID { get; set; }
        public string ApplicationID { get; set; }
        public string Area { get; set; }
        public string Function { get; set; }
        public string Action { get; set; }
        public string Result { get; set; }
        public List<string> ExtensionKeys { get; set; }
        public Exception Exception { get; set; }
        public AggregationType AggregationType { get; set; }

        public bool ValuesMissing
        {
            get
            {
                // Example: an Area of " " makes this true; ExtensionKeys, Exception and
                // AggregationType are never checked.
                return string.IsNullOrWhiteSpace(ApplicationID) || string.IsNullOrWhiteSpace(Area) ||
                    string.IsNullOrWhiteSpace(Function) || string.IsNullOrWhiteSpace(Action) ||
                    string.IsNullOrWhiteSpace(Result);
            }
        }
    }
}
