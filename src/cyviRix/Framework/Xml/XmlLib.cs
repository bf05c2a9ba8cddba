using System.Security;
using System.Xml;

namespace cyviRix.Framework.Xml
{
    /// <summary>Text helpers for XML and HTML output.</summary>
    public static class XmlLib
    {
        /// <summary>The text with &lt;, &gt;, &amp;, quotes and apostrophes escaped; null stays null.</summary>
        public static string Escape(string text)
        {
            return SecurityElement.Escape(text);
        }

        /// <summary>The node's text.</summary>
        public static string ValueOf(XmlNode node)
        {
            return node == null ? null : node.InnerText;
        }

        /// <summary>The text with XML's character entities (&amp;lt; &amp;gt; &amp;quot; &amp;apos; &amp;amp;) replaced by their characters.</summary>
        public static string Unescape(string text)
        {
            return text == null ? null : text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }
    }
}
