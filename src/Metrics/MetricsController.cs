/*
 * Builds metric entries from arguments and sends them to every IMetricsLog that
 * AppCore.ApplicationService returns. All the argument-based LogItem overloads and LogException
 * end in LogItem(IMetricEntry, bool) with followStack false, while LogVCR sends to the loggers'
 * separate LogVCR method. When followStack is true, blank fields are filled from Metrics
 * attributes found on calling methods, their types and base types, assemblies and modules. No
 * state is kept between calls; the logger list is fetched fresh each time.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using WelbeLio.APIs;
using WelbeLio.App;

namespace WelbeLio.Metrics
{
    /// <summary>
    /// MetricsController.
    /// </summary>
    public class MetricsController
    {
        /// <summary>
        /// Logs the item.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <param name="function">The function.</param>
        /// <param name="action">The action.</param>
        /// <param name="result">The result.</param>
        /// <param name="extensionKeys">The extension keys.</param>
        public static void LogItem(string area = null, string function = null, string action = null, string result = null, params string[] extensionKeys)
        {
            // With no extension keys the params array is empty and so is the list. An explicit
            // null array makes the List constructor throw ArgumentNullException.
            List<string> extensionList = new List<string>(extensionKeys);
            // ApplicationID is not set here, so it comes only from NewApplicationID in the central
            // LogItem.
            BaseMetricEntry metricEntry = new BaseMetricEntry()
            {
                Area = area, 
                Function = function,
                Action =  action,
                Result = result,
                ExtensionKeys = extensionList
            };

            LogItem(metricEntry, false);
        }

        /// <summary>
        /// Logs the item.
        /// </summary>
        /// <param name="appID">The app ID.</param>
        /// <param name="area">The area.</param>
        /// <param name="function">The function.</param>
        /// <param name="action">The action.</param>
        /// <param name="result">The result.</param>
        /// <param name="extensionKeys">The extension keys.</param>
        public static void LogItem(ApplicationIDEnum appID = ApplicationIDEnum.MiteVelD, string area = null, string function = null, string action = null, string result = null, params string[] extensionKeys)
        {
            List<string> extensionList = new List<string>(extensionKeys);
            string application = string.Empty;

            // Only these two IDs set a name, and both set the same one. Any other enum value
            // leaves ApplicationID as an empty string.
            if (appID == ApplicationIDEnum.ToastNoti)
            {
                // Temporary use "PELVOVAN Care" ID for Toast Noti.
                application = "PELVOVAN Care";
            }
            else if (appID == ApplicationIDEnum.MiteVelD)
            {
                application = "PELVOVAN Care";
            }

            BaseMetricEntry metricEntry = new BaseMetricEntry()
            {
                ApplicationID = application,
                Area = area,
                Function = function,
                Action = action,
                Result = result,
                ExtensionKeys = extensionList
            };

            LogItem(metricEntry, false);
        }

        /// <summary>
        /// Logs the item.
        /// </summary>
        /// <param name="metricEntry">The metric entry.</param>
        /// <param name="followStack">if set to <c>true</c> [follow stack].</param>
        public static void LogItem(IMetricEntry metricEntry = null, bool followStack = false)
        {
            // Attempt to populate an empty metric entry from [Metrics] attributes in the call stack.
            if (metricEntry == null)
            {
                // A null entry becomes an empty one. With followStack false nothing fills it, so
                // an empty entry still reaches the loggers.
                metricEntry = new BaseMetricEntry();
            }

            // Ensure the application ID is populated.
            string applicationID = metricEntry.NewApplicationID;
            // NewApplicationID replaces any existing ID. This runs before the attribute walk, and
            // PopulateMetadata never overwrites a non-blank ApplicationID, so this value wins over
            // attributes.
            if (!string.IsNullOrEmpty(applicationID))
            {
                metricEntry.ApplicationID = applicationID;
            }            
           
            if (followStack)
            {
                // Skipping one frame leaves out this method, so frame 0 is the direct caller;
                // false means no file or line data is gathered.
                StackTrace st = new StackTrace(1, false);
                StackFrame[] frames = st.GetFrames();
                List<Assembly> assemblies = new List<Assembly>();
                List<Module> modules = new List<Module>();
                List<System.Type> types = new List<System.Type>();
                
                if (frames != null)
                {
                    // Walks outward from the caller and stops as soon as the entry reports no
                    // missing values.
                    for (int i = 0; i < frames.Length && metricEntry.ValuesMissing; i++)
                    {
                        StackFrame stackFrame = st.GetFrame(i);
                        MethodBase method = stackFrame.GetMethod();
                        // Method attributes are read first, and PopulateMetadata fills only blank
                        // fields. If the method sets Area "A" and its class sets Area "B" and
                        // Action "X", the entry ends with Area "A" and Action "X".
                        PopulateMetadata(metricEntry, method.GetCustomAttributes(typeof(MetricsAttribute), true).Cast<MetricsAttribute>());
                        // Goes from the declaring type through its base types, stopping before
                        // object or once nothing is missing.
                        for (System.Type type = method.DeclaringType; type != null && type != typeof(object) && metricEntry.ValuesMissing; type = type.BaseType)
                        {
                            // The types, assemblies and modules lists make each source be read at
                            // most once per call, even when many frames share it.
                            if (!types.Contains(type))
                            {
                                PopulateMetadata(metricEntry, type.GetCustomAttributes(typeof(MetricsAttribute), true).Cast<MetricsAttribute>());
                                if (metricEntry.ValuesMissing)
                                {
                                    Assembly asm = type.Assembly;
                                    if (!assemblies.Contains(asm))
                                    {
                                        PopulateMetadata(metricEntry, asm.GetCustomAttributes(typeof(MetricsAttribute), true).Cast<MetricsAttribute>());
                                        assemblies.Add(asm);
                                    }
                                    if (metricEntry.ValuesMissing)
                                    {
                                        // The module comes from the method, not from the type
                                        // currently being walked.
                                        Module mod = method.Module;
                                        if (!modules.Contains(mod))
                                        {
                                            PopulateMetadata(metricEntry, mod.GetCustomAttributes(typeof(MetricsAttribute), true).Cast<MetricsAttribute>());
                                            modules.Add(mod);
                                        }
                                    }
                                }
                                types.Add(type);
                            }
                        }
                    }
                }
            }
            
            WriteToLoggers(metricEntry);
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="area">The area.</param>
        /// <param name="function">The function.</param>
        /// <param name="action">The action.</param>
        /// <param name="result">The result.</param>
        /// <param name="extensionKeys">The extension keys.</param>
        public static void LogException(System.Exception exception, string area = null, string function = null, string action = null, string result = null, params string[] extensionKeys)
        {
            List<string> extensionList = new List<string>(extensionKeys);
            BaseMetricEntry metricEntry = new BaseMetricEntry()
            {
                Exception = exception, 
                Area = area, 
                Function = function, 
                Action = action, 
                Result = result, 
                ExtensionKeys = extensionList
            };

            LogItem(metricEntry, false);
        }
        
        /// <summary>
        /// Logs the VCR.
        /// </summary>
        /// <param name="metricEntry">The metric entry.</param>
        public static void LogVCR(IMetricEntry metricEntry = null)
        {
            // A null entry is ignored without error, unlike LogItem, which logs an empty one.
            if (metricEntry != null)
            {
                // Ensure the application ID is populated.
                string applicationID = metricEntry.NewApplicationID;
                if (!string.IsNullOrEmpty(applicationID))
                {
                    metricEntry.ApplicationID = applicationID;
                }

                // No attribute walk happens on this path; the entry goes out as given.
                WriteToPELVOVANImprovementLog(metricEntry);
            }
        }
        
        /// <summary>
        /// Writes to PELVOVAN improvement log.
        /// </summary>
        /// <param name="metricEntry">The metric entry.</param>
        private static void WriteToPELVOVANImprovementLog(IMetricEntry metricEntry)
        {
            // Fetched on every call. A null or empty list drops the entry without error.
            List<IMetricsLog> metricsLog = AppCore.ApplicationService.GetManyInstancesOf<IMetricsLog>();
            if (metricsLog != null && metricsLog.Count > 0)
            {
                // Write to the appropriate metric loggers.
                foreach (IMetricsLog logger in metricsLog)
                {
                    logger.LogVCR(metricEntry);
                }
            }
        }

        /// <summary>
        /// Writes to loggers.
        /// </summary>
        /// <param name="metricEntry">The metric entry.</param>
        private static void WriteToLoggers(IMetricEntry metricEntry)
        {
            List<IMetricsLog> metricsLog = AppCore.ApplicationService.GetManyInstancesOf<IMetricsLog>();
            if (metricsLog != null && metricsLog.Count > 0)
            {
                // Write to the appropriate metric loggers.
                foreach (IMetricsLog logger in metricsLog)
                {
                    // Every logger gets the same entry instance, and an exception from one logger
                    // stops the loop for the rest.
                    logger.LogItem(metricEntry);
                }
            }
        }

        /// <summary>
        /// Populates the meta-data.
        /// </summary>
        /// <param name="metricEntry">The metric entry.</param>
        /// <param name="attribs">The attribs.</param>
        private static void PopulateMetadata(IMetricEntry metricEntry, IEnumerable<MetricsAttribute> attribs)
        {
            // String fields are filled only when the entry's value is null or whitespace, so
            // sources read earlier keep priority.
            foreach (MetricsAttribute attrib in attribs)
            {
                if (!string.IsNullOrWhiteSpace(attrib.ApplicationID) && string.IsNullOrWhiteSpace(metricEntry.ApplicationID))
                {
                    metricEntry.ApplicationID = attrib.ApplicationID;
                }
                if (!string.IsNullOrWhiteSpace(attrib.Action) && string.IsNullOrWhiteSpace(metricEntry.Action))
                {
                    metricEntry.Action = attrib.Action;
                }
                if (!string.IsNullOrWhiteSpace(attrib.Area) && string.IsNullOrWhiteSpace(metricEntry.Area))
                {
                    metricEntry.Area = attrib.Area;
                }
                if (!string.IsNullOrWhiteSpace(attrib.Function) && string.IsNullOrWhiteSpace(metricEntry.Function))
                {
                    metricEntry.Function = attrib.Function;
                }
                if (!string.IsNullOrWhiteSpace(attrib.Result) && string.IsNullOrWhiteSpace(metricEntry.Result))
                {
                    metricEntry.Result = attrib.Result;
                }
                // AggregationType is overwritten by every attribute that sets it, so among the
                // attributes read, the last one with a value wins.
                if (attrib.AggregationType != null)
                {
                    metricEntry.AggregationType = attrib.AggregationType.Value;
                }
                // Stops reading further attributes from this source once the entry reports nothing
                // missing.
                if (!metricEntry.ValuesMissing)
                {
                    break;
                }
            }
        }
   }
}
