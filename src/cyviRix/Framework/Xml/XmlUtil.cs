using System.Xml;

namespace cyviRix.Framework.Xml
{
    /// <summary>
    /// XML helpers.
    /// </summary>
    public static class XmlUtil
    {
        /// <summary>
        /// The element the XPath selects under <paramref name="parent"/>; with
        /// <paramref name="create"/> a missing child element ("./Name") is made, else null.
        /// </summary>
        public static XmlElement GetElement(XmlElement parent, string xpath, bool create)
        {
            XmlElement element = parent.SelectSingleNode(xpath) as XmlElement;
            if (element == null && create)
            {
                element = parent.OwnerDocument.CreateElement(xpath.TrimStart('.', '/'));
                parent.AppendChild(element);
            }
            return element;
        }
    }
}
