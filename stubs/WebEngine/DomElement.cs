// Stand-in for the embedded browser's rendering engine: an element of the loaded page's DOM as the
// mshtml interfaces show it, in Internet Explorer's view of HTML: tags upper case in the markup it
// gives, a TBODY around the rows of a table, <TD/> taken as an open cell. The HTML is parsed by
// HtmlAgilityPack; DomParser makes those repairs. A click is handed to the page's script, the
// host's WebView.ElementClicked.
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using mshtml;

namespace WebEngine
{
    /// <summary>
    /// An element of the page's DOM.
    /// </summary>
    public class DomElement : IHTMLElement, IHTMLInputButtonElement, IHTMLImgElement
    {
        private readonly WebView view;

        internal DomElement(WebView view, HtmlNode element)
        {
            this.view = view;
            Element = element;
        }

        /// <summary>The parsed element.</summary>
        public HtmlNode Element { get; private set; }

        public IHTMLElementCollection children
        {
            get { return new DomElementCollection(view, Element.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element).ToArray()); }
        }

        public string innerHTML
        {
            get
            {
                var markup = new StringBuilder();
                foreach (HtmlNode child in Element.ChildNodes)
                {
                    Write(child, markup);
                }
                return markup.ToString();
            }
            set
            {
                Element.RemoveAllChildren();
                foreach (HtmlNode node in DomParser.Parse(value).ChildNodes.ToArray())
                {
                    Element.AppendChild(node);
                }
            }
        }

        public string outerHTML
        {
            get
            {
                var markup = new StringBuilder();
                Write(Element, markup);
                return markup.ToString();
            }
            set
            {
                HtmlNode parent = Element.ParentNode;
                foreach (HtmlNode node in DomParser.Parse(value).ChildNodes.ToArray())
                {
                    parent.InsertBefore(node, Element);
                }
                parent.RemoveChild(Element);
            }
        }

        public string value
        {
            get { return Element.GetAttributeValue("value", string.Empty); }
            set { Element.SetAttributeValue("value", value); }
        }

        public string src
        {
            get { return Element.GetAttributeValue("src", string.Empty); }
            set { Element.SetAttributeValue("src", value); }
        }

        public string alt
        {
            get { return Element.GetAttributeValue("alt", string.Empty); }
            set { Element.SetAttributeValue("alt", value); }
        }

        /// <summary>Runs the element's click handler of the page script.</summary>
        public void click()
        {
            view.OnElementClicked(this);
        }

        /// <summary>Markup as Internet Explorer gives it: upper-case tags, attributes as written.</summary>
        private static void Write(HtmlNode node, StringBuilder markup)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                markup.Append(((HtmlTextNode)node).Text);
                return;
            }
            if (node.NodeType != HtmlNodeType.Element)
            {
                return;
            }
            string tag = node.Name.ToUpperInvariant();
            markup.Append('<').Append(tag);
            foreach (HtmlAttribute attribute in node.Attributes)
            {
                markup.Append(' ').Append(attribute.Name).Append("=\"").Append(attribute.Value).Append('"');
            }
            markup.Append('>');
            foreach (HtmlNode child in node.ChildNodes)
            {
                Write(child, markup);
            }
            if (!DomParser.IsVoid(node.Name))
            {
                markup.Append("</").Append(tag).Append('>');
            }
        }
    }
}
