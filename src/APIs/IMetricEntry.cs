using System;
using System.Collections.Generic;

namespace WelbeLio.APIs
{
    public interface IMetricEntry
    {
        string NewApplicationID { get; }
        string ApplicationID { get; set; }
        string Area { get; set; }
        string Function { get; set; }
        string Action { get; set; }
        string Result { get; set; }
        List<string> ExtensionKeys { get; set; }
        Exception Exception { get; set; }
        AggregationType AggregationType { get; set; }

        /// <summary>
        /// True while any of ApplicationID, Area, Function, Action and Result is missing.
        /// </summary>
        bool ValuesMissing { get; }
    }
}
