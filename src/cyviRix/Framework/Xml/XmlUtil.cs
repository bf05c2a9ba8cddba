using System.ComponentModel;
using System.Xml;

namespace cyviRix.Framework.Xml
{
    /// <summary>
    /// Typed values of XML attributes and elements.
    /// </summary>
    public static class XmlUtil
    {
        /// <summary>The attribute's value as <typeparamref name="T"/>; the default when the node or attribute is missing or empty.</summary>
        public static T GetAttributeValue<T>(XmlNode node, string attribute, T defaultValue)
        {
            XmlAttribute value = node == null || node.Attributes == null ? null : node.Attributes[attribute];
            return value == null || value.Value.Length == 0 ? defaultValue : Convert<T>(value.Value);
        }

        /// <summary>The text of the element at <paramref name="path"/> as <typeparamref name="T"/>; the default when it is missing or empty.</summary>
        public static T GetElementValue<T>(XmlElement element, string path, T defaultValue)
        {
            XmlNode value = element == null ? null : element.SelectSingleNode(path);
            return value == null || value.InnerText.Length == 0 ? defaultValue : Convert<T>(value.InnerText);
        }

        private static T Convert<T>(string text)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
        }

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
