namespace cyviRix.Prm.Client.UI.Mobile.MobileBrowser
{
    /// <summary>The engine a mobile-service page is shown with.</summary>
    public enum EmbeddedBrowserEngine
    {
        /// <summary>The embedded browser of the client's own pages (PrmWebBrowser).</summary>
        Internet_Explorer,

        /// <summary>The embedded Chromium browser.</summary>
        Chrome
    }
}
