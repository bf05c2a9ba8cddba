using System.Xml.Linq;

namespace cyviRix.Framework.Xml
{
    /// <summary>Attribute reads on LINQ to XML elements that never return null.</summary>
    public static class XUtil
    {
        public static string GetAttributeValue(XElement element, string name)
        {
            return GetAttributeValue(element, name, "");
        }

        public static string GetAttributeValue(XElement element, string name, string defaultValue)
        {
            XAttribute attribute = element?.Attribute(name);
            return attribute != null ? attribute.Value : defaultValue;
        }
    }
}
