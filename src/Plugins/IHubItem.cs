/*
 * Hub tile: its visual, navigation to its content, initialization, and TextChange for changing its
 * title and description.
 */
using System;
using System.Windows;

namespace WelbeLio.Plugins
{
    public interface IHubItem
    {
        void NavigateToContent();
        UIElement GetHubItemVisual();
        event EventHandler<HubItemTextEventArgs> TextChange;
        void Initialize();
    }
}
