/*
 * Agreement result that IEula.GetSEULAState reads back; none means no marker applies.
 */
namespace WelbeLio.APIs
{
    public enum EULAResult
    {
        none,
        Accepted,
        NotAccepted,
        Closed
    }
}
