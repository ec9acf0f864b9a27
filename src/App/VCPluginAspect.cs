/*
 * Which aspect of a plugin applies: PL, BL or Both.
 */
namespace WelbeLio.App
{
    public enum VCPluginAspect
    {
        PL,
        BL,
        Both
    }
}
