using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A tool strip container whose docking manager docks controls inside its content panel.</summary>
    public class PrmToolStripContainer : ToolStripContainer
    {
        public PrmToolStripContainer()
        {
            DockingManager = new DockingManager(ContentPanel);
        }

        public DockingManager DockingManager { get; private set; }
    }
}
