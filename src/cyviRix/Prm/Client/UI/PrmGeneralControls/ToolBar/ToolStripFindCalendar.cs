using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar
{
    /// <summary>A tool strip item holding the calendars chosen.</summary>
    public class ToolStripFindCalendar : ToolStripControlHost
    {
        public ToolStripFindCalendar()
            : base(new BaseControls.FindTextControl { Width = 240 })
        {
            Name = "FindCalendar";
        }

        /// <summary>The calendars chosen.</summary>
        public BaseControls.FindTextControl FindTextControl
        {
            get { return (BaseControls.FindTextControl)Control; }
        }
    }
}
