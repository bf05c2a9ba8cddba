using System.Security;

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
    }
}
