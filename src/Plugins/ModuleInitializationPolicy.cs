/*
 * Module initialization policy; its only member is Delayed.
 */
namespace WelbeLio.Plugins
{
    public enum ModuleInitializationPolicy
    {
        Delayed
    }
}
