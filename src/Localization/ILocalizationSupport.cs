/*
 * Gives the language path, the current region, and a region's display name.
 */
namespace WelbeLio.Localization
{
    public interface ILocalizationSupport
    {
        string GetLangPath();
        string GetCurrentRegion();
        string GetRegionName(RegionEnum currentRegion);
    }
}
