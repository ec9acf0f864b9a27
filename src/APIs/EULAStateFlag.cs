/*
 * Agreement markers that IEula sets with SetSEulaState and removes with DeleteSEULAFlag.
 */
namespace WelbeLio.APIs
{
    public enum EULAStateFlag
    {
        Accepted,
        NoAccepted,
        Closed
    }
}
