using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A node of <see cref="PrmTreeView"/>; the description is its tool tip.</summary>
    public class PrmTreeNode : TreeNode
    {
        public PrmTreeNode(string text)
            : base(text)
        {
        }

        public PrmTreeNode(string text, string description)
            : base(text)
        {
            ToolTipText = description;
        }
    }
}
