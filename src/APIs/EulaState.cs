/*
 * Per-type acceptance state, as IEula.GetEulaState reports it.
 */
namespace WelbeLio.APIs
{
    public enum EulaState
    {
        Rejected,
        Accepted
    }
}
