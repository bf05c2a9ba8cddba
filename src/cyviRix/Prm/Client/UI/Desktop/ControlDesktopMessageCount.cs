/*
 * Builds the message-centre count table for the desktop. Each refresh finds the user's message
 * centres and all message urgencies, both sorted by name, and runs each centre's search through
 * ControlDesktopMessage.FindMessages. It writes an XML document that the page reads from Xml, and
 * returns the centres as the panel's rows.
 */
using System;
using System.Linq;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>The desktop's message-centre counts: for each of the user's message centres, its open messages by urgency.</summary>
    public class ControlDesktopMessageCount : ControlDesktopBrowser
    {
        public ControlDesktopMessageCount(FormDesktop form)
        {
            Name = "controlDesktopMessageCount";
            AddHandlers(form, (f, c) => new Web.External.Desktop.MessageCount(f, c));
        }

        /// <summary>
        /// The counts: a root holding a "columns" element (a "column" per urgency: name,
        /// externalid, htmlcolor) and an element per message centre (uid, name) whose child holds
        /// a count attribute per column, or an "Exception" element with the error of its search.
        /// </summary>
        public string Xml { get; private set; }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            // The property is cleared first, so a failed load leaves no stale counts behind once
            // RefreshDisplay has caught the error.
            Xml = null;
            IEntityObjectList<MessageFilter> centres = new MessageFilterFactory(context).Find("UserUid = {0}", CurrentUserUid).GetSortedList("Name", SortDirection.Ascending);
            // The array fixes the column order, and each counts attribute "c" + i refers to the
            // column at index i.
            ListMessageUrgency[] urgencies = new ObjectFactory<ListMessageUrgency>(context).FindAllObjects().GetSortedList("Name", SortDirection.Ascending).ToArray();

            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("messagecenters");
            doc.AppendChild(root);
            XmlElement columns = doc.CreateElement("columns");
            root.AppendChild(columns);
            foreach (ListMessageUrgency urgency in urgencies)
            {
                XmlElement column = doc.CreateElement("column");
                column.SetAttribute("name", urgency.Name);
                column.SetAttribute("externalid", urgency.ExternalID);
                column.SetAttribute("htmlcolor", urgency.HTMLColor);
                columns.AppendChild(column);
            }
            foreach (MessageFilter centre in centres)
            {
                XmlElement element = doc.CreateElement("messagecenter");
                element.SetAttribute("uid", centre.MessageFilterUid.ToString());
                element.SetAttribute("name", centre.Name);
                root.AppendChild(element);
                try
                {
                    // A centre whose criteria cannot be searched gets an Exception element instead
                    // of counts, and the other centres are still counted.
                    IEntityObjectList<ViewMessageFilter> messages = ControlDesktopMessage.FindMessages(context, centre);
                    XmlElement counts = doc.CreateElement("counts");
                    for (int i = 0; i < urgencies.Length; i++)
                    {
                        // Only open messages whose urgency name matches are counted. For example,
                        // with urgencies High and Low, a centre with 3 open High, 1 completed High
                        // and 2 open Low messages gets c0="3" and c1="2".
                        counts.SetAttribute("c" + i, messages.Count(m => !m.IsCompleted && m.MessageUrgency == urgencies[i].Name).ToString());
                    }
                    element.AppendChild(counts);
                }
                catch (Framework.Exceptions.FilterSearchException ex)
                {
                    XmlElement error = doc.CreateElement("Exception");
                    error.SetAttribute("exception", ex.Message);
                    element.AppendChild(error);
                }
            }
            Xml = doc.OuterXml;
            // The centres become EntityList, while the counts themselves are read from Xml.
            return centres;
        }
    }
}
