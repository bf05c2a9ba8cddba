using System;
using System.Text;
using System.Web;

namespace cyviRix.Prm.Client.UI.Report
{
    /// <summary>
    /// Writes text into the HTML fragments the client's pages and reports insert.
    /// </summary>
    public class HtmlWriter
    {
        /// <summary>The text with its HTML special characters encoded; null gives "".</summary>
        public string HTMLEncode(string text)
        {
            return text == null ? string.Empty : HttpUtility.HtmlEncode(text);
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
