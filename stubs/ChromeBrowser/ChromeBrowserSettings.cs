// Stand-in for ChromeBrowser.ChromeBrowserSettings of the embedded Chromium wrapper (third-party, not
// served by any registry here; the engine cannot run under Mono). Holds the three settings
// DesktopForm passes to ChromeBrowserUtil.Initialize.
namespace ChromeBrowser
{
    public class ChromeBrowserSettings
    {
        public bool enableDebug { get; set; }
        public bool enableHardwareAcceleration { get; set; }
        public string cachePath { get; set; }
    }
}
