using System.Net;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls.Window
{
    /// <summary>A window that shows a web page, signed in with a user name and password, and a Close button.</summary>
    public class FormBrowserCloseNet : PrmForm
    {
        private readonly PrmWebBrowserNet browser = new PrmWebBrowserNet { Dock = DockStyle.Fill };
        private NetworkCredential credential;

        public FormBrowserCloseNet()
        {
            Text = "Browser";
            Size = new System.Drawing.Size(800, 600);
            toolStripContainer.ContentPanel.Controls.Add(browser);
        }

        public void SetUserNamePassword(string userName, string password)
        {
            credential = new NetworkCredential(userName, password);
        }

        /// <summary>Loads the page at <paramref name="url"/> (posting <paramref name="postData"/> when it is a string) and shows it.</summary>
        public void NavigateUrl(string url, object postData)
        {
            using (var client = new WebClient { Credentials = credential })
            {
                string postText = postData as string;
                browser.DisplayHtml(postText == null ? client.DownloadString(url) : client.UploadString(url, postText));
            }
        }
    }
}
