using System.Collections.Generic;
using System.Xml;

namespace cyviRix.Prm.Utilities
{
    /// <summary>
    /// Which sections a printed patient plan leaves out: &lt;RPNOptions&gt;&lt;Hide&gt;Medications&lt;/Hide&gt;...
    /// By default every section is printed.
    /// </summary>
    public class RPNOptions
    {
        private readonly HashSet<string> hidden = new HashSet<string>();

        public RPNOptions()
        {
        }

        public RPNOptions(XmlDocument settings)
        {
            foreach (XmlNode hide in settings.SelectNodes("//Hide"))
            {
                hidden.Add(hide.InnerText.Trim());
            }
        }

        /// <summary>True when the section is printed.</summary>
        public bool Shows(string section)
        {
            return !hidden.Contains(section);
        }
    }
}
