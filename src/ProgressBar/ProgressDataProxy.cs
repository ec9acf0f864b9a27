/*
 * Forwards each progress property over a named-pipe duplex channel to the endpoint address
 * supplied by AbstractWcfHost for ProgressData. Getters let channel exceptions propagate. Setters
 * swallow every exception, so a failed write is silent, and ProgressData learns of a dead channel
 * only from the proxy State. Every setter except IsVisible also makes the remote bar visible after
 * writing its value.
 */
using System.ServiceModel;
using WelbeLio.WcfHelper;

namespace WelbeLio.ProgressBar
{
    public class ProgressDataProxy : DuplexClientBase<IProgressDataContract>, IProgressDataContract
    {
        /// <summary>
        /// The InstanceContext wraps the callback object, so calls the service makes back through
        /// the duplex channel are delivered to it.
        /// </summary>
        public ProgressDataProxy( InstanceContext context )
          : base( context, new NetNamedPipeBinding(), AbstractWcfHost<ProgressData, IProgressDataContract>.EndpointAddress() )
        {
        }

        public bool IsVisible
        {
            get { return Channel.IsVisible; }
            set
            {
                try
                {
                    Channel.IsVisible = value;
                }
                catch
                {
                }
            }
        }

        public string Title
        {
            get { return Channel.Title; }
            set
            {
                try
                {
                    Channel.Title = value;
                    // Visibility is checked only after the write succeeds. An exception in either
                    // step skips what remains and is discarded.
                    EnsureVisible();
                }
                catch
                {
                }
            }
        }

        public string Description
        {
            get { return Channel.Description;}
            set
            {
                try
                {
                    Channel.Description = value;
                    EnsureVisible();
                }
                catch
                {
                }
            }
        }

        public bool EnableCancelButton
        {
            get { return Channel.EnableCancelButton;}
            set
            {
                try
                {
                    Channel.EnableCancelButton = value;
                    EnsureVisible();
                }
                catch
                {
                }
            }
        }

        public int Progress
        {
            get { return Channel.Progress; }
            set
            {
                try
                {
                    Channel.Progress = value;
                    EnsureVisible();
                }
                catch
                {
                }
            }
        }

        public string ToolBranding
        {
            get { return Channel.ToolBranding; }
            set
            {
                try
                {
                    Channel.ToolBranding = value;
                    EnsureVisible();
                }
                catch
                {
                }
            }
        }

        public bool IsIndeterminateProgress
        {
            get { return Channel.IsIndeterminateProgress; }
            set
            {
                try
                {
                    Channel.IsIndeterminateProgress = value;
                    EnsureVisible();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Costs one remote read and, when the bar is hidden, one remote write. It runs inside each
        /// setter's try block, so its failures are swallowed as well.
        /// </summary>
        private void EnsureVisible()
        {
            if (!Channel.IsVisible)
            {
                Channel.IsVisible = true;
            }
        }
    }
}
