using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls.Standard
{
    public class PrmToolStripStatusLabel : ToolStripStatusLabel
    {
    }
}
