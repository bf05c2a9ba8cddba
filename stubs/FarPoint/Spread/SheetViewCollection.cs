// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System;
using System.Collections.Generic;

namespace FarPoint.Win.Spread
{
    /// <summary>The sheets of a spread (FpSpread.Sheets).</summary>
    public class SheetViewCollection
    {
        private readonly List<SheetView> sheets = new List<SheetView>();
        private readonly Action<SheetView> added;

        internal SheetViewCollection(Action<SheetView> added)
        {
            this.added = added;
        }

        public int Count
        {
            get { return sheets.Count; }
        }

        public SheetView this[int index]
        {
            get { return sheets[index]; }
        }

        public void AddRange(SheetView[] sheetViews)
        {
            foreach (SheetView sheet in sheetViews)
            {
                sheets.Add(sheet);
                added(sheet);
            }
        }
    }
}
