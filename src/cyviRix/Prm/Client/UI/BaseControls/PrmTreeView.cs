using System.Collections.Generic;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The client's tree: top-level group nodes made on demand, and the expansion and selection
    /// kept across a rebuild (SaveState before clearing, RestoreState after).
    /// </summary>
    public class PrmTreeView : TreeView
    {
        private readonly List<string> expandedPaths = new List<string>();
        private string selectedPath;

        /// <summary>The top-level node with this text; it is added when there is none.</summary>
        public TreeNode GetGroupNode(string text)
        {
            foreach (TreeNode node in Nodes)
            {
                if (node.Text == text)
                {
                    return node;
                }
            }
            TreeNode group = new PrmTreeNode(text);
            Nodes.Add(group);
            return group;
        }

        /// <summary>Remembers which nodes are expanded and which is selected, by their text paths.</summary>
        public void SaveState()
        {
            expandedPaths.Clear();
            CollectExpanded(Nodes);
            selectedPath = SelectedNode != null ? SelectedNode.FullPath : null;
        }

        /// <summary>Expands and selects again the nodes SaveState remembered that the tree still has.</summary>
        public void RestoreState()
        {
            RestoreExpanded(Nodes);
            if (selectedPath != null)
            {
                TreeNode selected = Find(Nodes, selectedPath);
                if (selected != null)
                {
                    SelectedNode = selected;
                }
            }
        }

        private void CollectExpanded(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.IsExpanded)
                {
                    expandedPaths.Add(node.FullPath);
                }
                CollectExpanded(node.Nodes);
            }
        }

        private void RestoreExpanded(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (expandedPaths.Contains(node.FullPath))
                {
                    node.Expand();
                }
                RestoreExpanded(node.Nodes);
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.FullPath == path)
                {
                    return node;
                }
                TreeNode found = Find(node.Nodes, path);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
