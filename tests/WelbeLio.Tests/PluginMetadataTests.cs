/*
 * Checks three things. The export attributes must turn test parts into MEF exports whose metadata
 * reads back through typed views or dictionaries. PluginExtensionManager must filter and order
 * extensions. LazyPluginComparer must treat exports with the same metadata as one. The empty
 * classes only carry attributes: AlphaPlugin and AlphaPluginAgain share every argument, and the
 * four extensions differ in the arguments GetExtensions matches or in priority.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using WelbeLio.App;
using WelbeLio.HelpMenu;
using WelbeLio.Plugins;
using Xunit;

namespace WelbeLio.Tests
{
    [PluginExport("Category", "DisplayName", default(PluginType), "Alpha", 5, "hub")]
    public class AlphaPlugin : IPlugin { }

    [PluginExport("Category", "DisplayName", default(PluginType), "Alpha", 5, "hub")]
    public class AlphaPluginAgain : IPlugin { }

    [LivePluginExport("hub", 7)]
    public class TestLivePlugin : ILivePlugin { }

    [HelpMenuExport("Alpha", "HelpKey", 3)]
    public class TestHelpMenuItem : IHelpMenuItem { }

    /// <summary>
    /// Late and Early share the first two arguments, which GetExtensions matches, and differ only
    /// in the last, which orders them. OtherPoint differs in the second argument and OtherTarget in
    /// the first.
    /// </summary>
    [PluginExtensionExport("Alpha", "Toolbar", "Beta", "Late", "", 9)]
    public class LateExtension : IPluginExtension { }

    [PluginExtensionExport("Alpha", "Toolbar", "Beta", "Early", "", 1)]
    public class EarlyExtension : IPluginExtension { }

    [PluginExtensionExport("Alpha", "Menu", "Beta", "OtherPoint", "", 0)]
    public class OtherPointExtension : IPluginExtension { }

    [PluginExtensionExport("Gamma", "Toolbar", "Beta", "OtherTarget", "", 0)]
    public class OtherTargetExtension : IPluginExtension { }

    public class PluginMetadataTests
    {
        [Fact]
        public void ExportAttributesMakePartsWithReadableMetadata()
        {
            var container = TestApplicationService.Install(typeof(AlphaPlugin), typeof(TestLivePlugin), typeof(TestHelpMenuItem)).Container;

            var plugin = container.GetExport<IPlugin, IPluginMetadata>();
            Assert.Equal("Category", plugin.Metadata.CategoryKey);
            Assert.Equal("DisplayName", plugin.Metadata.DisplayNameKey);
            Assert.Equal("Alpha", plugin.Metadata.PluginName);
            Assert.Equal(5, plugin.Metadata.UIPriority);
            Assert.IsType<AlphaPlugin>(plugin.Value);

            // Parts read without a typed metadata view expose their metadata as a dictionary keyed
            // by property name.
            var live = container.GetExport<ILivePlugin, IDictionary<string, object>>();
            Assert.Equal("hub", live.Metadata["HubId"]);
            Assert.Equal(7, live.Metadata["UIPriority"]);

            var help = container.GetExport<IHelpMenuItem, IDictionary<string, object>>();
            Assert.Equal("HelpKey", help.Metadata["DisplayNameKey"]);
            // HelpMenuExport is given no validation argument here, and MustValidate reads as
            // false.
            Assert.Equal(false, help.Metadata["MustValidate"]);
        }

        [Fact]
        public void ExtensionsAreThoseOfTheTargetAndPointOrderedByPriority()
        {
            var manager = TestApplicationService.Install(typeof(PluginExtensionManager), typeof(LateExtension),
                typeof(EarlyExtension), typeof(OtherPointExtension), typeof(OtherTargetExtension)).GetInstanceOf<IPluginExtensionManager>();

            var extensions = manager.GetExtensions("Alpha", "Toolbar");

            // Only Alpha/Toolbar extensions come back, lowest priority first. An unknown extension
            // point gives an empty sequence, not null.
            Assert.Equal(new[] { typeof(EarlyExtension), typeof(LateExtension) }, extensions.Select(e => e.Value.GetType()));
            Assert.Empty(manager.GetExtensions("Alpha", "Nowhere"));
        }

        [Fact]
        public void ComparerCountsExportsWithTheSameMetadataOnce()
        {
            var container = TestApplicationService.Install(typeof(AlphaPlugin), typeof(AlphaPluginAgain)).Container;

            var plugins = container.GetExports<IPlugin, IPluginMetadata>().ToList();

            // The container keeps both exports, and only the comparer merges them into one.
            Assert.Equal(2, plugins.Count);
            Assert.Single(plugins.Distinct(new LazyPluginComparer()));
        }
    }
}
