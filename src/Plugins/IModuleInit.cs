/*
 * Module start-up: configures localization, initializes, and reports whether initialization is
 * done.
 */
namespace WelbeLio.Plugins
{
    public interface IModuleInit
    {
        bool IsInitialized { get; }
        void ConfigureLocalization();
        void Initialize();
    }
}
