using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar
{
    /// <summary>
    /// The tool strip of the calendar template screens: previous, the starting date, next.
    /// </summary>
    public class CalendarTemplateToolBar : PrmToolStrip
    {
        /// <param name="imageList">The images of the buttons.</param>
        /// <param name="showDate">True when the starting date box is shown.</param>
        /// <param name="byMonth">True when previous and next move by a month (else by days).</param>
        public CalendarTemplateToolBar(ImageList imageList, bool showDate, bool byMonth)
        {
            Name = "CalendarTemplateToolBar";
            ImageList = imageList;
            PreviousDayButton = new PrmToolStripButton("PreviousDay", null) { Text = "<", ToolTipText = byMonth ? "Previous Month" : "Previous Days" };
            StartingDate = new ToolStripFindDateBox { Visible = showDate };
            NextDayButton = new PrmToolStripButton("NextDay", null) { Text = ">", ToolTipText = byMonth ? "Next Month" : "Next Days" };
            Items.AddRange(new ToolStripItem[] { PreviousDayButton, StartingDate, NextDayButton });
        }

        public PrmToolStripButton PreviousDayButton { get; private set; }

        public PrmToolStripButton NextDayButton { get; private set; }

        /// <summary>The tool strip item of the starting date.</summary>
        public ToolStripFindDateBox StartingDate { get; private set; }

        /// <summary>The starting date shown.</summary>
        public FindDateBox FindStartingDate
        {
            get { return StartingDate.FindDateBox; }
        }

        /// <summary>Enables or disables the button of that name.</summary>
        public void ButtonEnableState(string name, bool enabled)
        {
            Items[name].Enabled = enabled;
        }
    }
}
