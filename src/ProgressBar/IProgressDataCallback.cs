/*
 * One-way WCF callback, so the service gets no reply when it calls OnCancel.
 */
using System.ServiceModel;

namespace WelbeLio.ProgressBar
{
    public interface IProgressDataCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnCancel();
    }
}
