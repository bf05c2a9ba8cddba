using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar
{
    /// <summary>A tool strip item holding a date box.</summary>
    public class ToolStripFindDateBox : ToolStripControlHost
    {
        public ToolStripFindDateBox()
            : base(new PrmGeneralControls.FindDateBox())
        {
            Name = "FindDateBox";
        }

        /// <summary>The date box.</summary>
        public PrmGeneralControls.FindDateBox FindDateBox
        {
            get { return (PrmGeneralControls.FindDateBox)Control; }
        }
    }
}
