/*
 * Renders a message's recipient history as an HTML table, newest assignment first. Each entry has
 * three columns: when and by whom, the recipients, and the header. The message comes from the
 * ancestor ControlMessageUpdate, and GenerateRow writes each entry with its text passed through
 * XmlLib.Escape.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Neo.Core;
using System.Xml;
using cyviRix.Prm.Client.Infra;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Infra.PrmDataProvider;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ListBuilder;
using cyviRix.Prm.BusinessObject;
using cyviRix.Framework.Xml;

namespace cyviRix.Prm.Client.Web.External.Messaging
{
   public class MessageRecipientHistory : ExternalHandler
   {
      public MessageRecipientHistory(PrmDOForm parentForm, UserControl parentControl)
         : base(parentForm, parentControl)
      {
      }

      public MessageRecipientHistory(PrmForm parentForm, UserControl parentControl)
         : base(parentControl)
      {
      }

      public string GetHTML()
      {
         // The Message property throws ApplicationException when no ControlMessageUpdate ancestor
         // is found, and GetHTML does not catch it.
         IEntityObjectList<BusinessObject.MessageRecipientHistory> eoList = Message.MessageRecipientHistoryMessage.GetSortedList("AssignmentDate", SortDirection.Descending);

         if (eoList.Count == 0)
         {
            return "<span class='std std'>This message does not have any recipient history.</span>";
         }

         StringBuilder sb = new StringBuilder();
         sb.Append("<table style='border-top: 1px solid;' cellpadding='1' cellspacing='1' width='100%'>");
         
         // Starts true, so the first and newest row is whitesmoke and the next one has no bgcolor.
         bool odd = true;

         foreach (BusinessObject.MessageRecipientHistory mrh in eoList)
         {
            GenerateRow(sb, mrh, odd);
            odd = !odd;
         }

         sb.Append("</table>");

         return sb.ToString();
      }

      protected void GenerateRow(StringBuilder sb, BusinessObject.MessageRecipientHistory mrh, bool oddRow)
      {
         sb.Append("<tr class='std'");
         if (oddRow)
         {
            sb.Append(" bgcolor='whitesmoke'");
         }
         sb.Append(">");

         sb.Append("<td class='std'>");
         // The "g" format gives the current culture's short date followed by short time.
         sb.Append(mrh.AssignmentDate.ToString("g"));

         // The name is looked up in this order: the user view, the person view, the known system
         // user, and otherwise a bold not-found marker. An empty Guid adds no " by" text at all.
         Guid modifiedByUid = mrh.MessageRecipientRespondToUid;
         if (modifiedByUid != Guid.Empty)
         {
            ViewFindUser vfu = (ViewFindUser)mrh.Context.GetObjectFromTable("ViewFindUser", modifiedByUid);
            if (vfu != null)
            {
               sb.Append(" by ").Append(XmlLib.Escape(vfu.FullName));
            }
            else
            {
               ViewFindPerson vfp = (ViewFindPerson)mrh.Context.GetObjectFromTable("ViewFindPerson", modifiedByUid);
               if (vfp != null)
               {
                  sb.Append(" by ").Append(XmlLib.Escape(vfp.FullName));
               }
               else if (modifiedByUid == cyviRix.Framework.Security.KnownUser.SystemUser)
               {
                  sb.Append(" by System");
               }
               else
               {
                  sb.Append(" by <b>[Last Modified By User was not found]</b>");
               }
            }
         }
         sb.Append("</td>");

         sb.Append("<td class='std'>");

         // LoadXml throws on malformed text. The loop reads the children of the document's first
         // node, and each child must be an element or the foreach cast throws. For '<l><u
         // name="A"/><u name="B"/></l>' the cell reads 'A;B'.
         XmlDocument xmlDoc = new XmlDocument();
         xmlDoc.LoadXml(mrh.UserList);
         bool first = true;
         foreach (XmlElement e in xmlDoc.FirstChild.ChildNodes)
         {
            if (first == false)
            {
               sb.Append(";");
            }
            else
            {
               first = false;
            }
            sb.Append(XmlLib.Escape(e.GetAttribute("name")));
         }

         sb.Append("</td>");

         sb.Append("<td class='std'>").Append(XmlLib.Escape(mrh.Header)).Append("</td>");

         sb.Append("</tr>");
      }

      private BusinessObject.Message Message
      {
         get
         {
            UI.Messaging.ControlMessageUpdate ccu = (UI.Messaging.ControlMessageUpdate)Uty.GetParentControl(ParentControl, typeof(UI.Messaging.ControlMessageUpdate));
            if (ccu == null)
            {
               throw new ApplicationException("Could not find the parent control ControlMessageUpdate");
            }
            return ccu.Message;
         }
      }
   }
}
