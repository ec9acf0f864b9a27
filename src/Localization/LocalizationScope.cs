/*
 * Order of lookup across local, default and global resources; Unknown is the default value.
 */
namespace WelbeLio.Localization
{
    public enum LocalizationScope
    {
        Unknown,
        OnlyLocal,
        LocalThenDefault,
        LocalThenGlobal,
        DefaultThenLocal,
        DefaultThenGlobal
    }
}
