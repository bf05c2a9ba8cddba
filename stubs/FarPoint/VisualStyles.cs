// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win
{
    /// <summary>Visual style setting of the spread; only Off is used (headers drawn without system visual styles).</summary>
    public enum VisualStyles
    {
        Off
    }
}
