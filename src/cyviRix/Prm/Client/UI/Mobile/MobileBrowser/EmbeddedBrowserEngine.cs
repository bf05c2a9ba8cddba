namespace cyviRix.Prm.Client.UI.Mobile.MobileBrowser
{
    /// <summary>The engine a mobile page is shown in.</summary>
    public enum EmbeddedBrowserEngine
    {
        Chrome,
        Internet_Explorer
    }
}
