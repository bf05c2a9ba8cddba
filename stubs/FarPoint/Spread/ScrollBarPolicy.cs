// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>When the spread shows a scroll bar; the stand-in grid always shows them as needed.</summary>
    public enum ScrollBarPolicy
    {
        AsNeeded
    }
}
