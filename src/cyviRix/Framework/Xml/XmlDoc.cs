using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace cyviRix.Framework.Xml
{
    /// <summary>
    /// A small wrapper over an XmlDocument whose root holds <c>configuration</c> elements keyed by
    /// their <c>section</c> attribute, as Database.xml and DatabaseConnection.xml do.
    /// </summary>
    public class XmlDoc
    {
        public XmlDoc()
        {
            XmlDocument = new XmlDocument();
        }

        /// <summary>Makes an independent copy of the given document.</summary>
        public XmlDoc(XmlDocument document)
        {
            XmlDocument = (XmlDocument)document.Clone();
        }

        public XmlDocument XmlDocument { get; private set; }

        /// <summary>Starts a new document with the given root element and returns that root.</summary>
        public XmlElement Create(string root)
        {
            XmlDocument = new XmlDocument();
            XmlElement element = XmlDocument.CreateElement(root);
            XmlDocument.AppendChild(element);
            return element;
        }

        public XmlElement GetRootNode()
        {
            return XmlDocument.DocumentElement;
        }

        public XmlNode GetNode(string xpath)
        {
            return XmlDocument.SelectSingleNode(xpath);
        }

        public XmlNodeList GetNodes(string xpath)
        {
            return XmlDocument.SelectNodes(xpath);
        }

        /// <summary>A snapshot of the matching nodes, so callers may remove them while iterating.</summary>
        public List<XmlNode> GetAll(string xpath)
        {
            return XmlDocument.SelectNodes(xpath).Cast<XmlNode>().ToList();
        }

        /// <summary>The attribute <paramref name="key"/> of the configuration element of <paramref name="section"/>, or null.</summary>
        public string GetSetting(string section, string key)
        {
            XmlElement configuration = FindSection(section);
            return configuration != null && configuration.HasAttribute(key) ? configuration.GetAttribute(key) : null;
        }

        /// <summary>Sets an attribute of the configuration element of a section, creating the element when needed.</summary>
        public void SetSetting(string section, string key, string value)
        {
            XmlElement configuration = FindSection(section);
            if (configuration == null)
            {
                configuration = XmlDocument.CreateElement("configuration");
                configuration.SetAttribute("section", section);
                GetRootNode().AppendChild(configuration);
            }
            configuration.SetAttribute(key, value ?? "");
        }

        public void SetAttribute(XmlNode node, string name, string value)
        {
            ((XmlElement)node).SetAttribute(name, value ?? "");
        }

        private XmlElement FindSection(string section)
        {
            if (GetRootNode() == null)
            {
                return null;
            }
            return GetRootNode().ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(e => e.Name == "configuration" && e.GetAttribute("section") == section);
        }
    }
}
