using System;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A button of the client's tool strips, made from its name and click handler.</summary>
    public class PrmToolStripButton : ToolStripButton
    {
        public PrmToolStripButton(string name, EventHandler onClick)
            : base(name, null, onClick, name)
        {
        }
    }
}
