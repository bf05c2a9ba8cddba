using System.Xml;

namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>XML helpers.</summary>
    public static class XmlHelper
    {
        /// <summary>An element of that name holding the value as CDATA.</summary>
        public static XmlNode CreateCDataNode(XmlDocument document, string name, string value)
        {
            XmlElement element = document.CreateElement(name);
            element.AppendChild(document.CreateCDataSection(value ?? string.Empty));
            return element;
        }
    }
}
