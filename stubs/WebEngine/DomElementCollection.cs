// Stand-in for the embedded browser's rendering engine: the direct children of a DOM element, as
// IHTMLElement.children gives them.
using System;
using HtmlAgilityPack;
using mshtml;

namespace WebEngine
{
    /// <summary>
    /// A list of DOM elements.
    /// </summary>
    public class DomElementCollection : IHTMLElementCollection
    {
        private readonly WebView view;
        private readonly HtmlNode[] elements;

        internal DomElementCollection(WebView view, HtmlNode[] elements)
        {
            this.view = view;
            this.elements = elements;
        }

        public object item(object name, object index)
        {
            if (name != null)
            {
                foreach (HtmlNode element in elements)
                {
                    if (string.Equals(element.GetAttributeValue("id", null), (string)name, StringComparison.OrdinalIgnoreCase) || string.Equals(element.GetAttributeValue("name", null), (string)name, StringComparison.OrdinalIgnoreCase))
                    {
                        return new DomElement(view, element);
                    }
                }
                return null;
            }
            int position = Convert.ToInt32(index);
            return position < elements.Length ? new DomElement(view, elements[position]) : null;
        }
    }
}
