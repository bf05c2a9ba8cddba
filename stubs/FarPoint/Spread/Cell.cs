// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System;

namespace FarPoint.Win.Spread
{
    /// <summary>One cell of a sheet (or of its column header). Text and Value are two views of the same content.</summary>
    public class Cell
    {
        private readonly SheetView sheet;
        private object value;
        private bool locked;

        internal Cell(SheetView sheet)
        {
            this.sheet = sheet;
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; sheet.OnChanged(false); }
        }

        /// <summary>The value as text; setting it stores the string as the value.</summary>
        public string Text
        {
            get { return Convert.ToString(value); }
            set { Value = value; }
        }

        /// <summary>A locked cell cannot be edited in the grid.</summary>
        public bool Locked
        {
            get { return locked; }
            set { locked = value; sheet.OnChanged(false); }
        }
    }
}
