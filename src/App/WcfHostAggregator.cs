/*
 * Keeps a name-keyed registry of WCF service hosts so they can be looked up, closed one at a time,
 * or closed together at shutdown. The dictionary is static and guarded by one static lock, so
 * every instance of this class shares the same hosts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WelbeLio.Logger;
using WelbeLio.WcfHelper;

namespace WelbeLio.App
{
    public class WcfHostAggregator
    {
        private static Dictionary<string, IWcfHost> _hosts = new Dictionary<string, IWcfHost>();
        private static readonly object HostsLock = new object();

        /// <summary>
        /// Resolved from the application service on every access.
        /// </summary>
        private static ILogger Logger { get { return AppCore.ApplicationService.GetInstanceOf<ILogger>(); } }

        public void RegisterHost(string name, IWcfHost host)
        {
            if (host == null)
            {
                return;
            }

            // If host name was not specified, we do it ourselves
            if (string.IsNullOrEmpty(name))
            {
                // Without a name, the host is keyed by its ToString text.
                name = host.ToString();
            }

            Logger.Log("RegisterHost: " + name + " => Host type: " + host, Category.Debug, Priority.None);
            try
            {
                lock (HostsLock)
                {
                    Logger.Log("[" + name + "] Start ticks: " + Stopwatch.GetTimestamp(), Category.Debug, Priority.None);
                    // Recreated here if it is ever null, since the field is not readonly.
                    if (_hosts == null)
                    {
                        _hosts = new Dictionary<string, IWcfHost>();
                    }

                    // A duplicate name keeps the first host and drops the new one without any
                    // message. The success log below is still written.
                    if (_hosts.ContainsKey(name) == false)
                    {
                        _hosts.Add(name, host);
                    }
                    Logger.Log("[" + name + "] End ticks: " + Stopwatch.GetTimestamp(), Category.Debug, Priority.None);
                }
                Logger.Log("Successfully added [" + _hosts.Count + "]: " + name + " => Host type: " + host, Category.Debug, Priority.None);
            }
            catch (NullReferenceException exc)
            {
                Logger.Log("NullReferenceException thrown", Category.Exception, Priority.High);
                Logger.Log("Message: " + exc.Message, Category.Exception, Priority.High);
                Logger.Log("TargetSite.Module.Name: " + exc.TargetSite.Module.Name, Category.Exception, Priority.High);
                Logger.Log("TargetSite.Name: " + exc.TargetSite.Name, Category.Exception, Priority.High);
                Logger.Log("Source: " + exc.Source, Category.Exception, Priority.High);
                Logger.Log("StackTrace: " + exc.StackTrace, Category.Exception, Priority.High);
            }
            catch (Exception exc)
            {
                Logger.Log("Message: " + exc.Message, Category.Exception, Priority.High);
                Logger.Log("TargetSite.Module.Name: " + exc.TargetSite.Module.Name, Category.Exception, Priority.High);
                Logger.Log("TargetSite.Name: " + exc.TargetSite.Name, Category.Exception, Priority.High);
                Logger.Log("Source: " + exc.Source, Category.Exception, Priority.High);
                Logger.Log("StackTrace: " + exc.StackTrace, Category.Exception, Priority.High);
            }
        }

        public void UnregisterHost(string name)
        {
            // The lock covers the whole if statement. Unknown names are ignored, and a null name
            // makes ContainsKey throw.
            lock (HostsLock)
            if (_hosts.ContainsKey(name))
            {
                _hosts[name].Close();
                _hosts.Remove(name);
            }
        }

        /// <summary>
        /// Lookup under the shared lock; returns null when the name is not registered.
        /// </summary>
        public IWcfHost GetHost(string name)
        {
            lock (HostsLock)
            if (_hosts.ContainsKey(name))
            {
                return _hosts[name];
            }
            else
            {
                return null;
            }
        }

        public void Shutdown()
        {
            // Closes every host but leaves them all registered, so GetHost can still return a
            // closed host afterwards.
            lock (HostsLock)
            foreach (IWcfHost host in _hosts.Values)
            {
                host.Close();
            }
        }
    }
}
