/*
 * Plain holder for the values ProgressData replays into a rebuilt proxy: title, description,
 * branding, the indeterminate flag and the cancel-button flag. IsVisible and Progress throw
 * NotImplementedException on read or write, and ProgressData does not access them here.
 */
using System;

namespace WelbeLio.ProgressBar
{
    public class ProgressDataLocalStore : IProgressDataContract
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string ToolBranding { get; set; }

        public bool IsIndeterminateProgress { get; set; }

        public bool EnableCancelButton { get; set; }

        public bool IsVisible
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int Progress
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
    }
}
