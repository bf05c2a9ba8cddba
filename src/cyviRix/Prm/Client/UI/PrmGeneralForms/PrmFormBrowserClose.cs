/*
 * Shows a PrmHtmlView above a Close button and forwards the view's link clicks through
 * HyperlinkClick. It closes the dialog when the event arguments ask for it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms
{
    /// <summary>A dialog that shows an HTML message with a Close button; a link handler may close it.</summary>
    public class PrmFormBrowserClose : PrmForm
    {
        public event EventHandler<HyperlinkClickEventArgs> HyperlinkClick;

        public PrmFormBrowserClose()
        {
            // The title is the product's short name.
            Text = PrmApplicationName;
            Size = new Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;
            Browser = new PrmHtmlView { Dock = DockStyle.Fill };
            Browser.HyperlinkClick += Browser_HyperlinkClick;
            // Close gives DialogResult.Cancel, and because it is also the CancelButton, Escape
            // does the same.
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(Browser);
            Controls.Add(close);
            CancelButton = close;
        }

        public PrmHtmlView Browser { get; private set; }

        private static string PrmApplicationName
        {
            get { return cyviRix.Prm.Client.Data.PrmApplication._ProductNameShort; }
        }

        private void Browser_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            // Subscribers run first, so any of them can set CloseDialog before it is read below.
            HyperlinkClick?.Invoke(this, e);
            if (e.CloseDialog)
            {
                Close();
            }
        }
    }
}
