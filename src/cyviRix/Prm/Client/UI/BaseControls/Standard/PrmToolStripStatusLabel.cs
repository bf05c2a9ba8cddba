using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls.Standard
{
    /// <summary>A status strip label that can also show progress: Pos of Max (-1: none).</summary>
    public class PrmToolStripStatusLabel : ToolStripStatusLabel
    {
        public int Max { get; set; }

        public int Pos { get; set; }
    }
}
