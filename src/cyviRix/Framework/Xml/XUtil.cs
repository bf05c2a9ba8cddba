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

        /// <summary>The attribute's value as <typeparamref name="T"/>; <paramref name="defaultValue"/> when the element or attribute is missing.</summary>
        public static T GetAttributeValue<T>(XElement element, string name, T defaultValue)
        {
            XAttribute attribute = element?.Attribute(name);
            return attribute == null ? defaultValue : (T)System.Convert.ChangeType(attribute.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
