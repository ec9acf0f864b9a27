/*
 * Holds progress bar state for the shell process and for the other processes of the app. Outside
 * PELVOVANShell, each instance talks to the shell through a named-pipe duplex ProgressDataProxy
 * and keeps a ProgressDataLocalStore copy of the text and mode values. When the channel has closed
 * or faulted, a setter rebuilds the proxy and replays that copy before sending its value. Inside
 * the shell there is no proxy: values live in fields, or are forwarded to the shared instance.
 * There, OnCancel either raises CancelRequested locally or calls back over the stored
 * OperationContext to the client's ProgressData, whose own OnCancel then raises CancelRequested in
 * that process.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using WelbeLio.BaseClasses;

namespace WelbeLio.ProgressBar
{
    /// <summary>
    /// The callback behaviour applies because this object is the callback target of its proxy's
    /// InstanceContext, and Multiple concurrency lets callbacks arrive without being serialised.
    /// The Shared creation policy gives one instance per MEF container.
    /// </summary>
    [CallbackBehavior(
         ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true )]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IProgressData))]
    public class ProgressData : BaseViewModel, IProgressData, IProgressDataContract, IProgressDataCallback
    {
        /// <summary>
        /// Cache of the values written through the proxy, used to fill in a rebuilt proxy. It is
        /// created only together with _proxy, so it is null inside the shell.
        /// </summary>
        private readonly ProgressDataLocalStore _localStore;

        /// <summary>
        /// The constructor sets this on the shared instance when an instance is built during a WCF
        /// operation in the shell. OnCancel uses it to reach that client's callback channel.
        /// </summary>
        public OperationContext Context;
        private string _description;
        private string _toolBranding;

        private bool _enableCancelButton = true;

        /// <summary>
        /// Holds a value only after MEF has satisfied this instance's imports. The setters use that
        /// to choose between keeping the value in this instance's fields and forwarding it to the
        /// shared instance.
        /// </summary>
        [Import]
        private Localization.ILocalizationService _localizationService;

        /// <summary>
        /// Starts true. When it is false, OnCancel in the shell raises CancelRequested locally even
        /// if a client Context is stored.
        /// </summary>
        private bool _inOCC = true;
        private bool _isIndeterminateProgress;
        private bool _isVisible;
        private int _progress;
        /// <summary>
        /// Non-null only outside the shell, and every property checks it to pick the remote or the
        /// local path. Once its channel is broken it is replaced, not reopened.
        /// </summary>
        private ProgressDataProxy _proxy;
        private string _title;

        /// <summary>
        /// The mode is chosen here from the host process. A proxy is created only here, and the
        /// setters only ever replace an existing one, so an instance built in the shell never gains
        /// one.
        /// </summary>
        public ProgressData()
        {
            if (App.AppCore.HostProcess != App.VCHostProcess.PELVOVANShell)
            {
                _proxy = new ProgressDataProxy(new InstanceContext(this));
                _localStore = new ProgressDataLocalStore();
            }
            else
            {
                // In the shell, an instance created during a WCF call gives the current context to
                // the shared IProgressData instance, not to itself, so the shared one can later
                // call back to that client. The cast requires GetInstanceOf to return a
                // ProgressData.
                if (OperationContext.Current != null)
                {
                    var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                    (( ProgressData )progressData).Context = OperationContext.Current;
                }
            }
        }

        /// <summary>
        /// IsVisible is not cached, because the store's IsVisible throws, so it is never replayed
        /// to a rebuilt proxy. Here and in the other properties, getters read from the proxy
        /// without checking its state; only setters repair a broken channel.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.IsVisible;
                }
                return _isVisible;
            }
            set
            {
                if (_proxy == null)
                {
                    // With no proxy, an instance whose import is filled keeps the value in its
                    // field. Any other instance hands the value to the shared instance from
                    // GetInstanceOf.
                    if (_localizationService != null)
                    {
                        _isVisible = value;
                    }
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.IsVisible = value;
                    }
                }
                else
                {
                    // Broken means Closed, Closing or Faulted. The old proxy is aborted, and a new
                    // one receives the cached title, description, mode and branding. Each replayed
                    // write goes through a proxy setter that also shows the bar, so for value
                    // false the replay shows it and the final write hides it again.
                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        _proxy.Title = _localStore.Title;
                        _proxy.Description = _localStore.Description;
                        _proxy.IsIndeterminateProgress = _localStore.IsIndeterminateProgress;
                        _proxy.ToolBranding = _localStore.ToolBranding;
                    }

                    _proxy.IsVisible = value;
                }

                // Raised on every path, including the forwarding one, where the value ends up in
                // another instance.
                OnPropertyChanged("IsVisible");
            }
        }

        public string Title
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.Title;
                }
                return _title;
            }
            set
            {
                if (_proxy == null)
                {
                    if (_localizationService != null)
                        _title = value;
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.Title = value;
                    }
                }
                else
                {
                    // Cached before the state check, so the value is still available for later
                    // rebuilds even if the remote write below fails silently inside the proxy.
                    _localStore.Title = value;

                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        // Title is left out of this replay because the line after the block sends
                        // the new value.
                        _proxy.Description = _localStore.Description;
                        _proxy.IsIndeterminateProgress = _localStore.IsIndeterminateProgress;
                        _proxy.ToolBranding = _localStore.ToolBranding;
                    }

                    _proxy.Title = value;
                }

                OnPropertyChanged("Title");
            }
        }

        public string Description
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.Description;
                }
                return _description;
            }
            set
            {
                if (_proxy == null)
                {
                    if (_localizationService != null)
                    {
                        _description = value;
                    }
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.Description = value;
                    }
                }
                else
                {
                    // Same sequence as Title: cache the value, rebuild if broken while replaying
                    // every other cached value, then send the new value.
                    _localStore.Description = value;

                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        _proxy.Title = _localStore.Title;
                        _proxy.IsIndeterminateProgress = _localStore.IsIndeterminateProgress;
                        _proxy.ToolBranding = _localStore.ToolBranding;
                    }

                    _proxy.Description = value;
                }

                OnPropertyChanged("Description");
            }
        }

        public string ToolBranding
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.ToolBranding;
                }
                return _toolBranding;
            }
            set
            {
                if (_proxy == null)
                {
                    if (_localizationService != null)
                        _toolBranding = value;
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.ToolBranding = value;
                    }
                }
                else
                {
                    // Cached first, so a rebuild triggered later by any other setter sends this
                    // branding to the new proxy.
                    _localStore.ToolBranding = value;

                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        _proxy.Title = _localStore.Title;
                        _proxy.Description = _localStore.Description;
                        _proxy.IsIndeterminateProgress = _localStore.IsIndeterminateProgress;
                    }

                    _proxy.ToolBranding = value;
                }

                OnPropertyChanged("ToolBranding");
            }
        }

        public bool EnableCancelButton
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.EnableCancelButton;
                }
                return _enableCancelButton;
            }
            set
            {
                if (_proxy == null)
                {
                    if (_localizationService != null)
                    {
                        _enableCancelButton = value;
                    }
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.EnableCancelButton = value;
                    }
                }
                else
                {
                    _localStore.EnableCancelButton = value;

                    // Unlike the other setters, this replay also sends the cached
                    // EnableCancelButton. That is the new value already, and the line after the
                    // block sends it again.
                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        _proxy.Title = _localStore.Title;
                        _proxy.Description = _localStore.Description;
                        _proxy.IsIndeterminateProgress = _localStore.IsIndeterminateProgress;
                        _proxy.ToolBranding = _localStore.ToolBranding;
                        _proxy.EnableCancelButton = _localStore.EnableCancelButton;
                    }

                    _proxy.EnableCancelButton = value;
                }

                OnPropertyChanged("EnableCancelButton");
            }
        }

        /// <summary>
        /// Progress is not cached, because the store's Progress throws. A rebuild here sends
        /// IsIndeterminateProgress as false instead of the cached value, so the new proxy shows a
        /// determinate bar for the number sent next, while the store keeps the old mode.
        /// </summary>
        public int Progress
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.Progress;
                }
                return _progress;
            }
            set
            {
                if (_proxy == null)
                {
                    if (_localizationService != null)
                    {
                        _progress = value;
                    }
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.Progress = value;
                    }
                }
                else
                {
                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        _proxy.Title = _localStore.Title;
                        _proxy.Description = _localStore.Description;
                        _proxy.IsIndeterminateProgress = false;
                        _proxy.ToolBranding = _localStore.ToolBranding;
                    }

                    _proxy.Progress = value;
                }

                OnPropertyChanged("Progress");
            }
        }

        public bool IsIndeterminateProgress
        {
            get
            {
                if (_proxy != null)
                {
                    return _proxy.IsIndeterminateProgress;
                }
                return _isIndeterminateProgress;
            }
            set
            {
                if (_proxy == null)
                {
                    if (_localizationService != null)
                    {
                        _isIndeterminateProgress = value;
                    }
                    else
                    {
                        var progressData = App.AppCore.ApplicationService.GetInstanceOf<IProgressData>();
                        progressData.IsIndeterminateProgress = value;
                    }
                }
                else
                {
                    // Cached before the rebuild, so later rebuilds from other setters replay this
                    // mode. The exception is the Progress setter, which forces false.
                    _localStore.IsIndeterminateProgress = value;

                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new ProgressDataProxy(new InstanceContext(this));
                        _proxy.Title = _localStore.Title;
                        _proxy.Description = _localStore.Description;
                        _proxy.ToolBranding = _localStore.ToolBranding;
                    }

                    _proxy.IsIndeterminateProgress = value;
                }

                OnPropertyChanged("IsIndeterminateProgress");
            }
        }

        /// <summary>
        /// Raised only by OnCancel, on the instance it runs on, so subscribers must be attached to
        /// that instance.
        /// </summary>
        public event EventHandler CancelRequested;

        public bool InOCC
        {
            get { return _inOCC; }
            set { _inOCC = value; }
        }

        /// <summary>
        /// Runs both from local calls and, in a client process, as the duplex callback, since this
        /// object is its proxy's callback instance. For example: in the shell, with Context stored
        /// and InOCC true, it calls the client's callback; the client's OnCancel then takes the
        /// outer else branch and raises CancelRequested there.
        /// </summary>
        public void OnCancel()
        {
            if (App.AppCore.HostProcess == App.VCHostProcess.PELVOVANShell)
            {
                // The event is raised locally when no client context was captured or when InOCC
                // has been turned off.
                if (Context == null || !InOCC)
                {
                    if (CancelRequested != null)
                    {
                        CancelRequested(this, EventArgs.Empty);
                    }
                }
                else
                {
                    // The callback channel belongs to the client whose call was active when
                    // Context was captured.
                    IProgressDataCallback callback = Context.GetCallbackChannel<IProgressDataCallback>();
                    callback.OnCancel();
                }
            }
            else
            {
                if (CancelRequested != null)
                {
                    CancelRequested(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Must only be called when _proxy is non-null. The Created, Opening and Opened states all
        /// count as usable.
        /// </summary>
        private bool ProxyIsBroken()
        {
            return _proxy.State == CommunicationState.Closed || _proxy.State == CommunicationState.Closing ||
                   _proxy.State == CommunicationState.Faulted;
        }
    }
}
