// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
using System;

namespace FarPoint.Win.Spread
{
    /// <summary>The buttons a spread scroll bar shows, given as a comma-separated list of names.</summary>
    public class FpScrollBarButtonCollection
    {
        private readonly string[] names;

        public FpScrollBarButtonCollection(string buttons)
        {
            names = (buttons ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public override string ToString()
        {
            return string.Join(",", names);
        }
    }
}
