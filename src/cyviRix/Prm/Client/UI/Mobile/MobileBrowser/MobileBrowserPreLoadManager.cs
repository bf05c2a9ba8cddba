namespace cyviRix.Prm.Client.UI.Mobile.MobileBrowser
{
    /// <summary>How many mobile browsers are kept loaded ahead of use.</summary>
    public static class MobileBrowserPreLoadManager
    {
        public static int PreloadAmount { get; private set; }

        public static void Setup(int preloadAmount)
        {
            PreloadAmount = preloadAmount;
        }
    }
}
