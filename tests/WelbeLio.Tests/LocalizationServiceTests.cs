/*
 * Verifies LocalizationService in three areas: which resource set answers a plugin's lookup under
 * each LocalizationScope, how a UI culture is reduced to one the resources have, and how repeated
 * registrations behave. NewService sets the scope first, because it can be set only once. It then
 * registers the default set under a null plugin name and two plugin sets taken from resources
 * embedded in this test assembly. A key found nowhere comes back as the key in square brackets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using WelbeLio.Localization;
using Xunit;

namespace WelbeLio.Tests
{
    public class LocalizationServiceTests
    {
        private static ResourceManager Resources(string name) =>
            new ResourceManager("WelbeLio.Tests.Resources." + name, typeof(LocalizationServiceTests).Assembly);

        private static ILocalizationService NewService(LocalizationScope scope)
        {
            var service = TestApplicationService.Install(typeof(LocalizationService)).GetInstanceOf<ILocalizationService>();
            // The scope is assigned before any registration;
            // AnnouncesEachPluginOnceAndTakesTheScopeOnce shows that a second assignment throws.
            service.LocalizationScope = scope;
            service.AssignResourcesForPlugin(null, Resources("Default"));
            service.AssignResourcesForPlugin("A", Resources("PluginA"));
            service.AssignResourcesForPlugin("B", Resources("PluginB"));
            return service;
        }

        [Fact]
        public void GivesThePluginsValueForTheCurrentUICulture()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            try
            {
                var service = NewService(LocalizationScope.OnlyLocal);

                // fr-FR is reduced to fr and gets A's French value, while de-DE gets the neutral
                // value Hello.
                CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                Assert.Equal("fr", service.UICulture);
                Assert.Equal("Bonjour", service.GetLocalizedResource("A", "Greeting"));
                CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal("Hello", service.GetLocalizedResource<string>("A", "Greeting"));
                Assert.Equal("[Missing]", service.GetLocalizedResource("A", "Missing"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }

        /// <summary>
        /// The columns are the scope, then the expected answers for a key in both A and the default
        /// set, a key only in the default set, and a key only in plugin B. Local-first scopes
        /// answer Shared from A and default-first scopes from Default. Only the Global scopes fall
        /// through to other plugins such as B, and OnlyLocal never reaches the default set.
        /// </summary>
        [Theory]
        [InlineData(LocalizationScope.OnlyLocal, "A", "[OnlyDefault]", "[OnlyB]")]
        [InlineData(LocalizationScope.LocalThenDefault, "A", "D", "[OnlyB]")]
        [InlineData(LocalizationScope.LocalThenGlobal, "A", "D", "B")]
        [InlineData(LocalizationScope.DefaultThenLocal, "Default", "D", "[OnlyB]")]
        [InlineData(LocalizationScope.DefaultThenGlobal, "Default", "D", "B")]
        public void EachScopeLooksInItsOwnOrder(LocalizationScope scope, string shared, string onlyDefault, string onlyB)
        {
            var service = NewService(scope);

            Assert.Equal(shared, service.GetLocalizedResource("A", "Shared"));
            Assert.Equal(onlyDefault, service.GetLocalizedResource("A", "OnlyDefault"));
            Assert.Equal(onlyB, service.GetLocalizedResource("A", "OnlyB"));
        }

        [Fact]
        public void AnnouncesEachPluginOnceAndTakesTheScopeOnce()
        {
            var service = TestApplicationService.Install(typeof(LocalizationService)).GetInstanceOf<ILocalizationService>();
            var added = new List<string>();
            service.LocalizationLibraryAdded += (s, e) => added.Add(e.PluginName);

            // Registering A a second time with another set raises no second event, and Shared
            // still reads A afterwards.
            service.AssignResourcesForPlugin("A", Resources("PluginA"));
            service.AssignResourcesForPlugin("A", Resources("PluginB"));
            service.AssignResourcesForPlugin("B", Resources("PluginB"));

            Assert.Equal(new[] { "A", "B" }, added);
            // Before any scope is set, even a key that A has comes back bracketed. After OnlyLocal
            // is set, A answers, and a second assignment throws ApplicationException.
            Assert.Equal("[Shared]", service.GetLocalizedResource("A", "Shared"));
            service.LocalizationScope = LocalizationScope.OnlyLocal;
            Assert.Equal("A", service.GetLocalizedResource("A", "Shared"));
            Assert.Throws<ApplicationException>(() => service.LocalizationScope = LocalizationScope.LocalThenGlobal);
        }

        /// <summary>
        /// Regional English, French and Spanish fall to the neutral language, zh-CHS maps to zh-CN
        /// and uk-UA to ru-RU, while ja-JP is kept as it is.
        /// </summary>
        [Theory]
        [InlineData("en-GB", "en")]
        [InlineData("fr-CA", "fr")]
        [InlineData("es-MX", "es")]
        [InlineData("zh-CHS", "zh-CN")]
        [InlineData("uk-UA", "ru-RU")]
        [InlineData("ja-JP", "ja-JP")]
        public void UICultureMapsToTheCulturesTheResourcesHave(string culture, string uiCulture)
        {
            var service = TestApplicationService.Install(typeof(LocalizationService)).GetInstanceOf<ILocalizationService>();

            service.SetUICulture(new CultureInfo(culture));

            Assert.Equal(uiCulture, service.UICulture);
        }
    }
}
