using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar
{
    /// <summary>A tool strip item holding the calendars chosen.</summary>
    public class ToolStripFindCalendar : ToolStripControlHost
    {
        public ToolStripFindCalendar()
            : base(new BaseControls.FindTextControl { Width = 240, FindTableName = "ListCalendar", MultiSelect = true })
        {
            Name = "FindCalendar";
            // A click on the box lets the user pick the calendars among all (those shown preselected).
            FindTextControl.Click += (sender, e) =>
            {
                if (FindTextControl.ShowDialog(""))
                {
                    FindTextControl.Choose(FindTextControl.SelectedGuids);
                }
            };
        }

        /// <summary>The calendars chosen.</summary>
        public BaseControls.FindTextControl FindTextControl
        {
            get { return (BaseControls.FindTextControl)Control; }
        }
    }
}
