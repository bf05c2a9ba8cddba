// Stand-in for ChromeBrowser.ChromeBrowserUtil of the embedded Chromium wrapper (third-party, not
// served by any registry here; the engine cannot run under Mono). There is no engine to start, so
// Initialize only keeps the settings, Uninitialize drops them and PreloadStartPage does nothing.
using System;
using System.IO;

namespace ChromeBrowser
{
    public static class ChromeBrowserUtil
    {
        private static ChromeBrowserSettings settings;

        // A per-user folder for the browser cache; nothing is written there.
        public static string GetCachePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ChromeBrowser", "Cache");
        }

        public static void Initialize(ChromeBrowserSettings browserSettings)
        {
            settings = browserSettings;
        }

        public static void Uninitialize()
        {
            settings = null;
        }

        // DesktopForm.LoadDesktopForm calls this with false; without an engine there is nothing to preload.
        public static void PreloadStartPage(bool flag)
        {
        }
    }
}
