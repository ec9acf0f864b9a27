/*
 * Plugin filter contract; it declares no members here.
 */
namespace WelbeLio
{
    public interface IPlugInFilter
    {
    }
}
