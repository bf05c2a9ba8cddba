// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>A named look for the spread (the type of FpSpread.Skin and DefaultSpreadSkins.Classic).</summary>
    public class SpreadSkin
    {
        internal SpreadSkin(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }
}
