/*
 * Extension methods for typed attribute reads. The XElement overloads get the attribute's text
 * through XUtil, which gives an empty string for a missing element or attribute, and parse it with
 * TryParse, so a missing value and an unparsable one both give the default. The XmlElement
 * overloads convert through the type's TypeDescriptor converter in the invariant culture, and give
 * the default when the attribute is missing or the conversion throws.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Linq;

namespace cyviRix.Framework.Xml
{
    /// <summary>Typed attribute reads with a default for a missing or unreadable attribute.</summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// A missing element or attribute reads as an empty string, never null.
        /// </summary>
        public static string GetAttributeValue(this XElement element, string name)
        {
            return XUtil.GetAttributeValue(element, name);
        }

        public static int GetAttributeValue(this XElement element, string name, int defaultValue)
        {
            return int.TryParse(XUtil.GetAttributeValue(element, name), out int value) ? value : defaultValue;
        }

        public static bool GetAttributeValue(this XElement element, string name, bool defaultValue)
        {
            // bool.TryParse accepts only true or false, in any case; text such as 1 gives the
            // default.
            return bool.TryParse(XUtil.GetAttributeValue(element, name), out bool value) ? value : defaultValue;
        }

        public static Guid GetAttributeValue(this XElement element, string name, Guid defaultValue)
        {
            return Guid.TryParse(XUtil.GetAttributeValue(element, name), out Guid value) ? value : defaultValue;
        }

        public static T GetAttributeValue<T>(this XmlElement element, string name)
        {
            // default(T) is, for example, 0 for int, so a missing attribute reads the same as one
            // that holds 0.
            return element.GetAttributeValue(name, default(T));
        }

        public static T GetAttributeValue<T>(this XmlElement element, string name, T defaultValue)
        {
            if (!element.HasAttribute(name))
            {
                return defaultValue;
            }
            try
            {
                // An empty attribute is still converted: the int converter throws on it, so the
                // default comes back, while the string converter returns the empty text.
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(element.GetAttribute(name));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
