#if WINDOWS
// IHubItem returns a WPF UIElement, and Mono cannot load a class with that signature: this test is
// built and run on Windows only.
using System;
using System.Collections.Generic;
using System.Windows;
using WelbeLio.Plugins;
using Xunit;

namespace WelbeLio.Tests
{
    [HubItemExport("hub", "TitleKey", "DescriptionKey", "HubPlugin", 1)]
    public class TestHubItem : IHubItem
    {
        public int Navigations;
        public event EventHandler<HubItemTextEventArgs> TextChange;
        public void NavigateToContent() => Navigations++;
        public UIElement GetHubItemVisual() => null;
        public void Initialize() { }
        public void ChangeText(string title, string description) =>
            TextChange(this, new HubItemTextEventArgs { TitleKey = title, DescriptionKey = description });
    }

    public class HubItemTests
    {
        [Fact]
        public void HubItemCarriesTheExportsKeysAndFollowsItsTextChanges()
        {
            var container = TestApplicationService.Install(typeof(TestHubItem)).Container;
            var hubItem = new HubItem(container.GetExport<IHubItem, IHubItemMetadata>());
            Assert.Equal("TitleKey", hubItem.Title.DisplayKey);
            Assert.Equal("HubPlugin", hubItem.Title.PluginName);
            Assert.Equal("DescriptionKey", hubItem.Description.DisplayKey);

            hubItem.NavigateCommand.Execute(null);
            Assert.Equal(1, ((TestHubItem)hubItem.Entity).Navigations);

            var changed = new List<string>();
            hubItem.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            ((TestHubItem)hubItem.Entity).ChangeText("NewTitle", "NewDescription");
            Assert.Equal(new[] { "Title", "Description" }, changed);
            Assert.Equal("NewTitle", hubItem.Title.DisplayKey);
            Assert.Equal("HubPlugin", hubItem.Description.PluginName);
            Assert.Equal("NewDescription", hubItem.Description.DisplayKey);
        }
    }
}
#endif
