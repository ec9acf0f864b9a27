/*
 * Regions; Region_Unknown comes first and so is the default value.
 */
namespace WelbeLio.Localization
{
    public enum RegionEnum
    {
        Region_Unknown,
        Region_ASIA,
        Region_EU,
        Region_US,
        Region_CN,
        Region_JP
    }
}
