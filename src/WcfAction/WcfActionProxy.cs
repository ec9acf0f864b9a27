/*
 * Client side of the action query: it opens a named-pipe channel to the address AbstractWcfHost
 * derives for the current session, and its IsActionRunning returns false whenever the remote call
 * throws.
 */
using System.ServiceModel;
using WelbeLio.WcfHelper;

namespace WelbeLio.WcfAction
{
    public class WcfActionProxy : ClientBase<IWcfActionContract>, IWcfActionContract
    {

        public WcfActionProxy()
            : base(new NetNamedPipeBinding(), AbstractWcfHost<WcfAction, IWcfActionContract>.EndpointAddress())
        { }

        public bool IsActionRunning(string pluginName)
        {
            bool result = false;

            try
            {
                result = Channel.IsActionRunning(pluginName);
            }
            catch
            {

            }

            return result;
        }

    }

}
