using System.ComponentModel;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's context menu.</summary>
    public class PrmContextMenu : ContextMenuStrip
    {
        public PrmContextMenu(IContainer container)
            : base(container)
        {
            // Mono's ContextMenuStrip does not add itself to the container, which then would not
            // dispose it.
            if (container != null && Site == null)
            {
                container.Add(this);
            }
        }

        public void Add(ToolStripItem item)
        {
            Items.Add(item);
        }

        public void AddRange(ToolStripItem[] items)
        {
            Items.AddRange(items);
        }
    }
}
