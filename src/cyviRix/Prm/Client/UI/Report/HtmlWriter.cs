using System.Net;
using System;
using System.Text;
using System.Web;

namespace cyviRix.Prm.Client.UI.Report
{
    /// <summary>Writes text into report and page HTML.</summary>
    public class HtmlWriter
    {
        /// <summary>The text with the characters HTML gives a meaning to encoded.</summary>
        public string HTMLEncode(string text)
        {
            return WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// A table of label/value rows from alternating labels and values; values are encoded,
        /// dates shown as short dates (none: blank).
        /// </summary>
        public string DetailTable(params object[] labelsAndValues)
        {
            StringBuilder html = new StringBuilder("<table class=\"std\" width=\"100%\">");
            for (int i = 0; i + 1 < labelsAndValues.Length; i += 2)
            {
                object value = labelsAndValues[i + 1];
                string text = value is DateTime ? ((DateTime)value).ToShortDateString() : Convert.ToString(value);
                html.Append("<tr><td class=\"caption\" nowrap>").Append(HTMLEncode((string)labelsAndValues[i]))
                    .Append("</td><td class=\"small\">").Append(HTMLEncode(text)).Append("</td></tr>");
            }
            return html.Append("</table>").ToString();
        }
    }
}
