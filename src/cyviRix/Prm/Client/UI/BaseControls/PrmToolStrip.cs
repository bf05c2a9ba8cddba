using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's tool strip.</summary>
    public class PrmToolStrip : ToolStrip
    {
    }
}
