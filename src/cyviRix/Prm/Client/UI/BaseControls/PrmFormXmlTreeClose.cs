/*
 * Shows an XML string as a read-only tree. The constructor parses the string, and Node turns each
 * element into a tree node, recursively, whose text carries the element's name, attributes and
 * text. ShowXML opens the form modeless over an owner.
 */
using System.Windows.Forms;
using System.Xml;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Shows an XML document as a tree, with a Close button.</summary>
    public class PrmFormXmlTreeClose : PrmForm
    {
        private readonly TreeView tree = new TreeView { Name = "treeXml", Dock = DockStyle.Fill };

        public PrmFormXmlTreeClose(string title, string xml, bool expandAll)
        {
            Text = title;
            XmlDocument document = new XmlDocument();
            // Malformed XML throws XmlException here, before the form gets any controls.
            document.LoadXml(xml);
            tree.Nodes.Add(Node(document.DocumentElement));
            if (expandAll)
            {
                tree.ExpandAll();
            }
            Button close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // A modeless form does not close from the button's DialogResult alone, so the click
            // closes it.
            close.Click += (sender, e) => Close();
            Controls.Add(tree);
            Controls.Add(close);
            CancelButton = close;
        }

        /// <summary>The tree the XML is shown in.</summary>
        public TreeView Tree
        {
            get { return tree; }
        }

        /// <summary>Opens a window over the owner showing the XML.</summary>
        public static void ShowXML(IWin32Window owner, string title, string xml, bool expandAll)
        {
            new PrmFormXmlTreeClose(title, xml, expandAll).Show(owner);
        }

        /// <summary>
        /// Example: &lt;a x="1"&gt;hi&lt;b/&gt;&lt;/a&gt; gives the node a x="1": hi with one child
        /// node b. Comments, whitespace and other node kinds add nothing to the tree.
        /// </summary>
        private static TreeNode Node(XmlElement element)
        {
            string text = element.Name;
            foreach (XmlAttribute attribute in element.Attributes)
            {
                text += " " + attribute.Name + "=\"" + attribute.Value + "\"";
            }
            TreeNode node = new TreeNode(text);
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement)
                {
                    node.Nodes.Add(Node((XmlElement)child));
                }
                else if (child is XmlText)
                {
                    node.Text += ": " + child.Value;
                }
            }
            return node;
        }
    }
}
