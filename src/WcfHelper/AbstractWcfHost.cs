/*
 * Base class for hosting a service over a named pipe whose address is built from a session ID and
 * the contract type, so clients can compute the address without configuration. The constructor
 * builds the host and its single endpoint, and Open, IsOpen and Close manage the host's lifetime.
 * The static EndpointAddress methods give clients the matching address: the first one for the
 * current session, the second for the active console session, and only when a process with the
 * given name runs there.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using WelbeLio.App;
using WelbeLio.Logger;
using System.Diagnostics;
using System.Linq;

namespace WelbeLio.WcfHelper
{
    public abstract class AbstractWcfHost<TClass, TInterface> : IWcfHost
    {
        private const string DEFAULT_HOST = "net.pipe://localhost/WCFTest/Session{0}/CrossComm/{1}";

        private readonly ServiceHost _host;
        private readonly Uri _pipeUri;
        private readonly ILogger _logger;
        protected ServiceEndpoint EndPoint;

        protected AbstractWcfHost()
        {
            _logger = AppCore.ApplicationService.GetInstanceOf<ILogger>();
            _pipeUri = new Uri(string.Format(DEFAULT_HOST, AppCore.SessionID, typeof(TInterface)));
            _host = new ServiceHost(typeof(TClass), _pipeUri);

            // Timeouts are unlimited on the host side. WcfActionProxy uses a default
            // NetNamedPipeBinding, so its own limits stay at the binding defaults.
            NetNamedPipeBinding namedPipeBinding = new NetNamedPipeBinding
            {
                MaxReceivedMessageSize = Constants.MAX_WCF_DATA_SIZE,
                MaxBufferPoolSize = Constants.MAX_WCF_DATA_SIZE,
                ReceiveTimeout = TimeSpan.MaxValue,
                SendTimeout = TimeSpan.MaxValue
            };
            namedPipeBinding.ReaderQuotas.MaxArrayLength = Constants.MAX_WCF_DATA_SIZE;

            EndPoint = _host.AddServiceEndpoint(typeof(TInterface), namedPipeBinding, "");
        }
        public static EndpointAddress EndpointAddress()
        {
            return new EndpointAddress(new Uri(string.Format(DEFAULT_HOST, AppCore.SessionID, typeof(TInterface))));
        }
        /// <summary>
        /// Returns null when no process with this name runs in the active console session.
        /// </summary>
        public static EndpointAddress EndpointAddress(string processName)
        {
            EndpointAddress address = null;

            var consoleProcesses = from process in Process.GetProcessesByName(processName)
                                   where process.SessionId == AppCore.ActiveConsoleSessionId
                                   select process;
            
            if (consoleProcesses.Any())
            {
                address = new EndpointAddress(new Uri(string.Format(DEFAULT_HOST, AppCore.ActiveConsoleSessionId, typeof(TInterface))));
            }
            
            return address;
        }
        public void Open()
        {
            try
            {
                // Open is called only for a Created or Closed host; when the host is already
                // opened, this method does nothing. Failures are logged and rethrown wrapped in a
                // CommunicationException that names the contract.
                if (_host.State == CommunicationState.Closed || _host.State == CommunicationState.Created)
                {
                    _logger.Log(string.Format("Opening WCF host {0} in thread '{1}'", this.GetType(),Thread.CurrentThread.Name), Category.Debug, Priority.None);

                    _host.Open();
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.Normal);
                throw new CommunicationException(string.Format("Communication channel for {0} has faulted", typeof(TInterface)), ex);
            }
        }
        public bool IsOpen()
        {
            return _host.State == CommunicationState.Opened;
        }
        public void Close()
        {
            // A faulted host cannot be closed gracefully, so it is aborted instead.
            if (_host.State == CommunicationState.Faulted)
            {
                _host.Abort();
                return;
            }
            _host.Close();
        }
    }

}
