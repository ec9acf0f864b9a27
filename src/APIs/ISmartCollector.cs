/*
 * Smart collector contract; it declares no members.
 */
namespace WelbeLio.APIs
{
    public interface ISmartCollector
    {
    }
}
