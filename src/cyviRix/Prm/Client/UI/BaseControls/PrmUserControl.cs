using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The base of the client's user controls.</summary>
    public class PrmUserControl : UserControl
    {
    }
}
