using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser.Protocol;
using Neo.Core;
using WebEngine;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>
    /// The client's embedded browser. The form or control hosting it registers the page's script
    /// handlers with <see cref="AddExternalHandler"/>; page script then reaches them as
    /// cyviRix.&lt;ShortClassName&gt;.&lt;member&gt;. Page-protocol URLs (../Prm.Client/&lt;type&gt;.aspx)
    /// are served by <see cref="CyviRixProtocol"/> in this browser's object context.
    /// </summary>
    public class PrmWebBrowser : UserControl
    {
        private readonly ScriptBridge scriptBridge = new ScriptBridge();

        private ObjectContext objectContext;

        public PrmWebBrowser()
        {
            axWebBrowser = new WebView { Dock = DockStyle.Fill, ObjectForScripting = scriptBridge };
            axWebBrowser.ResourceRequest = (string url, out string contentType) => CyviRixProtocol.Request(url, ObjectContext, out contentType);
            Controls.Add(axWebBrowser);
        }

        /// <summary>The rendering engine that loads and shows the page.</summary>
        public WebView axWebBrowser { get; private set; }

        /// <summary>
        /// The context the handlers and page requests of this browser work in: the one set here,
        /// else the hosting form's.
        /// </summary>
        public ObjectContext ObjectContext
        {
            get { return objectContext ?? (FindForm() as PrmDOForm)?.ObjectContext; }
            set { objectContext = value; }
        }

        /// <summary>Makes the handler reachable from page script as cyviRix.&lt;its class name&gt;.</summary>
        public void AddExternalHandler(IExternalHandler handler)
        {
            scriptBridge.Add(handler);
        }

        /// <summary>Loads the page again, so its script reads the handlers anew; nothing while no page is loaded.</summary>
        public void RefreshWebPage()
        {
            if (axWebBrowser.Url == null)
            {
                return;
            }
            if (axWebBrowser.Url.IsAbsoluteUri && axWebBrowser.Url.Scheme == "about")
            {
                axWebBrowser.DocumentText = axWebBrowser.DocumentText;
            }
            else
            {
                axWebBrowser.Navigate(axWebBrowser.Url.IsAbsoluteUri && axWebBrowser.Url.IsFile ? axWebBrowser.Url.LocalPath : axWebBrowser.Url.OriginalString);
            }
        }

        /// <summary>True when the page's context menu offers Copy.</summary>
        public bool EnableCopyContextMenu { get; set; } = true;
    }
}
