/*
 * Declares logging for errors, with or without an exception, and for performance marks measured in
 * milliEscaped, each keyed by area and action.
 */
using System;

namespace WelbeLio.APIs
{
    public interface IMetrics
    {
        void LogError(string area, string action, string errorDescriptionFormat, params string[] errorArgs);
        void LogError(string area, string action, Exception exception, string errorDescriptionFormat, params string[] errorArgs);

        void LogPerfMark(string area, string action, int milliEscaped);
        /// <summary>
        /// This overload also takes a format string with extensionKeys as its params arguments.
        /// </summary>
        void LogPerfMark(string area, string action, int milliEscaped, string extensionKeysFormatString, params string[] extensionKeys);
    }
}
