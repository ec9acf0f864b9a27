/*
 * WCF counterpart of IProgressData's properties; IProgressDataCallback is the duplex callback
 * through which a cancellation travels back to the service.
 */
using System.ServiceModel;

namespace WelbeLio.ProgressBar
{
    /// <summary>
    /// The progress bar as the shell serves it to the other processes.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IProgressDataCallback))]
    public interface IProgressDataContract
    {
        /// <summary>
        /// Each accessor is its own operation, named after its method (get_IsVisible,
        /// set_IsVisible), so every read or write of a property is a separate service call.
        /// </summary>
        bool IsVisible { [OperationContract] get; [OperationContract] set; }
        string Title { [OperationContract] get; [OperationContract] set; }
        string Description { [OperationContract] get; [OperationContract] set; }
        string ToolBranding { [OperationContract] get; [OperationContract] set; }
        bool EnableCancelButton { [OperationContract] get; [OperationContract] set; }
        int Progress { [OperationContract] get; [OperationContract] set; }
        bool IsIndeterminateProgress { [OperationContract] get; [OperationContract] set; }
    }
}
