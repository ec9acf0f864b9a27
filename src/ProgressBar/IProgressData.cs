/*
 * Progress bar model: visibility, title, description, branding, a progress value or an
 * indeterminate mode, and a cancel button that can be enabled, which reports through
 * CancelRequested.
 */
using System;

namespace WelbeLio.ProgressBar
{
    public interface IProgressData
    {
        bool IsVisible { get; set; }
        string Title { get; set; }
        string Description { get; set; }
        string ToolBranding { get; set; }
        bool EnableCancelButton { get; set; }
        int Progress { get; set; }
        bool IsIndeterminateProgress { get; set; }
        event EventHandler CancelRequested;
    }
}
