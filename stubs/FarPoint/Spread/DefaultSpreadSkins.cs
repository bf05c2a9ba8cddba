// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>The built-in skins.</summary>
    public static class DefaultSpreadSkins
    {
        public static SpreadSkin Classic { get; } = new SpreadSkin("Classic");
    }
}
