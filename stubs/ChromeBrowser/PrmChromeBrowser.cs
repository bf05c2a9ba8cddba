// Stand-in for ChromeBrowser.PrmChromeBrowser, the control of the embedded Chromium wrapper
// (third-party, not served by any registry here; the engine cannot run under Mono). It renders
// nothing: it keeps the start URL it is given and shows it in a docked label.
using System.Windows.Forms;

namespace ChromeBrowser
{
    public class PrmChromeBrowser : UserControl
    {
        public class AdditionalParameters
        {
            public string InitialUrl { get; set; }
        }

        public PrmChromeBrowser(AdditionalParameters parameters)
        {
            Url = parameters?.InitialUrl;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Url ?? "", TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }

        // The URL the browser was started with.
        public string Url { get; }

        // Without a rendered page there is no zoom to set.
        public void SetDralanoInterfaceZoom()
        {
        }
    }
}
