// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System.Collections.Generic;

namespace FarPoint.Win.Spread
{
    /// <summary>
    /// The alternating-row pattern: row r of the sheet is drawn with entry r % Count. The pattern has
    /// two entries (even and odd rows) and grows when a higher entry is asked for.
    /// </summary>
    public class AlternatingRowCollection
    {
        private readonly SheetView sheet;
        private readonly List<AlternatingRow> rows = new List<AlternatingRow>();

        internal AlternatingRowCollection(SheetView sheet)
        {
            this.sheet = sheet;
            Clear();
        }

        public AlternatingRow Get(int index)
        {
            while (rows.Count <= index)
            {
                rows.Add(new AlternatingRow(sheet));
            }
            return rows[index];
        }

        /// <summary>The pattern entry that applies to a sheet row.</summary>
        internal AlternatingRow ForRow(int row)
        {
            return rows[row % rows.Count];
        }

        internal void Clear()
        {
            rows.Clear();
            rows.Add(new AlternatingRow(sheet));
            rows.Add(new AlternatingRow(sheet));
        }
    }
}
