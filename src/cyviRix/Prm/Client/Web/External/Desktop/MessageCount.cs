/*
 * Renders a table of message center counts from the XML held by a ControlDesktopMessageCount. The
 * root's "columns" child defines the header cells, with optional colours, and every other child is
 * one message center row whose first child carries either the counts as attributes in column order
 * or an "Exception" element. MessageHTML wraps the renderer with a setup placeholder and an error
 * table, MessageHTMLPrint calls it directly, and OpenMessageCenter opens the search form for the
 * uid a row link passes.
 */
using Neo.Core;
using System;
using System.Configuration;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.Web.External.Private;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
    public class MessageCount : ExternalDesktopHandler
    {
        /// <summary>
        /// Set after the XML loads; an empty XML string leaves the previous value.
        /// </summary>
        protected int messageFilterCount;

        public MessageCount(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl) 
        { }

        private string GetMessageHTML(bool bForPrinting)
        {
            ControlDesktopMessageCount mc = desktopBrowser as ControlDesktopMessageCount;

            // The ApplicationException is turned into an error table by MessageHTML but propagates
            // from MessageHTMLPrint.
            if (mc == null )
                throw new ApplicationException("This must be displayed in a ControlDesktopMessageCount control not a " + desktopBrowser.GetType().ToString());

            string xml = mc.Xml;
            if (string.IsNullOrEmpty(xml) )
                return "<H4>No Message Centers were selcted</H4>";

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // Counts the root's children minus one for the columns element, e.g. columns plus four
            // centers gives 4.
            messageFilterCount = doc.FirstChild.ChildNodes.Count-1;


            StringBuilder sb = new StringBuilder();

            if (bForPrinting )
                sb.Append("<H4>Found " + messageFilterCount.ToString() + " mesages filters</H4>");

            sb.Append("<table id='MessageFilterCounts' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0' > <col width='15'/><col/>");
            sb.Append("<tr class='blueHeader std'><td>&nbsp</td><td width='50%'>Message Center</td>");
            XmlNodeList columnList = doc.FirstChild.SelectNodes("columns/column");
            // Colours are stored by column position so each row's i-th count cell can use the i-th
            // column's colour.
            string[] htmlcolors = new string[columnList.Count];
            for (int i = 0; i < columnList.Count; i++)
            {
                XmlElement columnNode = (XmlElement)columnList[i];

                // An externalid attribute, when present, replaces the column's name as its
                // heading.
                string colName = columnNode.GetAttribute("externalid");
                if (string.IsNullOrEmpty(colName))
                    colName = columnNode.GetAttribute("name");

                htmlcolors[i] = columnNode.GetAttribute("htmlcolor");
                sb.Append("<td>");
                if (!string.IsNullOrEmpty(htmlcolors[i]))
                    sb.AppendFormat("<font color='{0}'>", HtmlText(htmlcolors[i]));
                sb.Append(HtmlText(colName));
                if (!string.IsNullOrEmpty(htmlcolors[i]))
                    sb.Append("</font>");
                sb.Append("</td>");
            }
            sb.Append("</tr>");

            // Integer division splits the other half of the width, e.g. three columns give 16%
            // each.
            int width = 50 / columnList.Count;

            bool rowcolor = true;
            // The columns element is skipped here because it already produced the header row.
            foreach (XmlElement messCn in doc.FirstChild.ChildNodes)
            {

                if (messCn.Name == "columns")
                    continue;

                rowcolor = !rowcolor;
                sb.Append("<tr onmouseover=\"EnableAlphaFilter(this);\" onmouseout=\"DisableAlphaFilter(this);\"" + (rowcolor ? " bgcolor='whitesmoke'" : "bgcolor='white'") + ">");

                sb.Append("<td>&nbsp</td><td width='50%'>");

                sb.Append("<a href='#' title='Click here to display this message center' " +
                            "onclick='cyviRix.MessageCount.OpenMessageCenter(\"" + messCn.GetAttribute("uid") + "\")'>");
                sb.Append(HtmlText(messCn.GetAttribute("name")));
                sb.Append("</a></td>");

                // A row without a child element gets one blank cell spanning all columns, and an
                // Exception element gets its message in red.
                XmlElement attList = (XmlElement)messCn.FirstChild;
                if (attList == null)
                    sb.AppendFormat("<td colspan={0}>&nbsp</td>", columnList.Count);
                else if (attList.Name == "Exception")
                {
                    string exceptionMessage = attList.GetAttribute("exception");
                    if (!string.IsNullOrEmpty(exceptionMessage))
                        sb.AppendFormat("<td colspan={0}><font color='red'>{1}</font></td>", columnList.Count, HtmlText(exceptionMessage));
                }
                else
                {
                    // Attributes are paired with columns by position, not by name.
                    for (int i = 0; i < attList.Attributes.Count; i++)
                    {
                        XmlAttribute att = attList.Attributes[i];

                        sb.AppendFormat("<td width='{0}%'>", width.ToString());
                        if (!string.IsNullOrEmpty(htmlcolors[i]))
                            sb.AppendFormat("<font color='{0}'>", HtmlText(htmlcolors[i]));
                        sb.Append(HtmlText(att.Value));
                        if (!string.IsNullOrEmpty(htmlcolors[i]))
                            sb.Append("</font>");
                        sb.Append("</td>");
                    }
                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        private static string HtmlText(string s)
        {
            return System.Net.WebUtility.HtmlEncode(s);
        }

        /// <summary>
        /// Throws FormatException if filterUid is not a valid Guid.
        /// </summary>
        public void OpenMessageCenter(string filterUid)
        {
            cyviRix.Prm.Client.UI.BaseControls.PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.BaseControls.FormSearch", "cyviRix.Prm.Client.UI.Messaging.ControlMessageCenterFilter", "Message Center", new Guid(filterUid));
        }

        public int MessageFilterCount
        {
            get { return messageFilterCount; }
        }

        /// <summary>
        /// Returns a "Setting Up" table during desktop setup, and turns any exception into an
        /// encoded error table.
        /// </summary>
        public string MessageHTML
        {
            get
            {
                try
                {
                    if (formDesktop.SettingUp)
                        return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Setting Up</b><td></tr></table>";

                    return GetMessageHTML(false);
                }
                catch (Exception ex)
                {
                    return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Server Error: </b>" + HtmlText(ex.Message) + "</td></tr></table>";
                }
            }
        }

        public string MessageHTMLPrint
        {
            get { return GetMessageHTML(true); }
        }

    }
}
