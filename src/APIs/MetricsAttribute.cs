using System;

namespace WelbeLio.APIs
{
    /// <summary>
    /// Metric values that MetricsController reads from the call stack for values a caller left out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class MetricsAttribute : Attribute
    {
        public string ApplicationID { get; set; }
        public string Area { get; set; }
        public string Function { get; set; }
        public string Action { get; set; }
        public string Result { get; set; }
        public AggregationType? AggregationType { get; set; }
    }
}
