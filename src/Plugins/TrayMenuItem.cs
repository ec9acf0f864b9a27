/*
 * Menu entry whose sequence, text and click action are fixed at construction, plus an Enabled flag
 * that starts true.
 */
using System;

namespace WelbeLio.Plugins
{
    public class TrayMenuItem
    {
        public int Sequence { get; private set; }
        public string Text { get; private set; }
        public Action ClickAction { get; private set; }
        /// <summary>
        /// A static value that returns the same "-" string on every read and is not tied to any
        /// item.
        /// </summary>
        public static string Separator { get { return ("-"); } }
        public bool Enabled { get; set; }

        public TrayMenuItem(int sequence, string text, Action clickAction)
        {
            this.Sequence = sequence;
            this.Text = text;
            this.ClickAction = clickAction;
            this.Enabled = true;
        }
    }
}
