/*
 * The two agreement types, whose acceptance and document path IEula keeps apart.
 */
namespace WelbeLio.APIs
{
    public enum EulaType
    {
        SonyEULA,
        SeagateEULA
    }
}
