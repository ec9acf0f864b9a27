/*
 * Extends IMetrics with LogItem, which takes an area, an action, an optional exception, and a
 * format string with extension keys.
 */
using System;

namespace WelbeLio.APIs
{
    /// <summary>
    /// Metrics interface
    /// </summary>
    public interface IMetrics2 : IMetrics
    {
        void LogItem(string area, string action, string extensionKeysFormatString, params string[] extensionKeys);
        void LogItem(string area, string action, Exception exception, string extensionKeysFormatString, params string[] extensionKeys);
    }
}
