/*
 * Item type held in a plugin filter's list; it declares no members.
 */
namespace WelbeLio.BaseClasses
{
    public class FilterItem
    {
    }
}
