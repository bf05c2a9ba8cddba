using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls.Standard
{
    /// <summary>The client's splitter, with the looks its split containers can take.</summary>
    public class PrmSplitter : Splitter
    {
        public enum VisualStyles
        {
            Default
        }
    }
}
