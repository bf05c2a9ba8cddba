// Stand-in for the embedded browser's rendering engine: an element of the loaded page's DOM as the
// mshtml interfaces show it (Internet Explorer's view of HTML: tags upper case in the markup it
// gives, TBODY inserted, <TD/> taken as an open cell). The HTML is parsed by AngleSharp, an HTML5
// parser that builds the tree the same way. A click is handed to the page's script, the host's
// WebView.ElementClicked.
using System.Linq;
using System.Net;
using System.Text;
using AngleSharp.Dom;
using mshtml;

namespace WebEngine
{
    /// <summary>
    /// An element of the page's DOM.
    /// </summary>
    public class DomElement : IHTMLElement, IHTMLInputButtonElement, IHTMLImgElement
    {
        private readonly WebView view;

        internal DomElement(WebView view, IElement element)
        {
            this.view = view;
            Element = element;
        }

        /// <summary>The parsed element.</summary>
        public IElement Element { get; private set; }

        public IHTMLElementCollection children
        {
            get { return new DomElementCollection(view, Element.Children.ToArray()); }
        }

        public string innerHTML
        {
            get
            {
                var markup = new StringBuilder();
                foreach (INode child in Element.ChildNodes)
                {
                    Write(child, markup);
                }
                return markup.ToString();
            }
            set { Element.InnerHtml = value; }
        }

        public string outerHTML
        {
            get
            {
                var markup = new StringBuilder();
                Write(Element, markup);
                return markup.ToString();
            }
            set { Element.OuterHtml = value; }
        }

        public string value
        {
            get { return Element.GetAttribute("value"); }
            set { Element.SetAttribute("value", value); }
        }

        public string src
        {
            get { return Element.GetAttribute("src"); }
            set { Element.SetAttribute("src", value); }
        }

        public string alt
        {
            get { return Element.GetAttribute("alt"); }
            set { Element.SetAttribute("alt", value); }
        }

        /// <summary>Runs the element's click handler of the page script.</summary>
        public void click()
        {
            view.OnElementClicked(this);
        }

        /// <summary>Markup as Internet Explorer gives it: upper-case tags, attributes as written.</summary>
        private static void Write(INode node, StringBuilder markup)
        {
            IElement element = node as IElement;
            if (element == null)
            {
                markup.Append(node.NodeType == NodeType.Text ? WebUtility.HtmlEncode(node.TextContent) : string.Empty);
                return;
            }
            string tag = element.LocalName.ToUpperInvariant();
            markup.Append('<').Append(tag);
            foreach (IAttr attribute in element.Attributes)
            {
                markup.Append(' ').Append(attribute.Name).Append("=\"").Append(WebUtility.HtmlEncode(attribute.Value)).Append('"');
            }
            markup.Append('>');
            foreach (INode child in element.ChildNodes)
            {
                Write(child, markup);
            }
            if (!IsVoid(tag))
            {
                markup.Append("</").Append(tag).Append('>');
            }
        }

        private static bool IsVoid(string tag)
        {
            return tag == "IMG" || tag == "INPUT" || tag == "BR" || tag == "COL" || tag == "HR";
        }
    }
}
