using System;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>A link clicked in a browser; a handler sets <see cref="CloseDialog"/> to close the dialog that shows it.</summary>
    public class HyperlinkClickEventArgs : EventArgs
    {
        public HyperlinkClickEventArgs(string href)
        {
            Href = href;
        }

        public string Href { get; private set; }

        public bool CloseDialog { get; set; }
    }
}
