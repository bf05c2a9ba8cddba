/*
 * Builds the HTML view of a message's chain of ancestors, with each message's header, content and
 * notes, and opens messages or notes from links in it. GetHTML starts at the parent of the message
 * held by the ancestor ControlMessageThread. GenerateMessageThreadHTML then climbs ParentMessage
 * links recursively, wrapping the HTML built so far inside the next older message. EditMessage
 * starts a threaded message form, and EditNote opens a note editor on a child object context.
 */
using System;
using System.Text;

using Neo.Core;

using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ListBuilder;
using cyviRix.Prm.BusinessObject;
using System.Windows.Forms;

namespace  cyviRix.Prm.Client.Web.External.Messaging
{
   public class MessageThread : ExternalHandler
   {
      # region Constructor

      public MessageThread(PrmDOForm parentForm, UserControl parentControl)
         : base(parentForm, parentControl)
      {
      }

      public MessageThread(PrmForm parentForm, UserControl parentControl)
         : base(parentControl)
      {
      }
      # endregion
      public string GetHTML()
      {
         return GenerateMessageThreadHTML(MessageThreadControl.MessageObject.ParentMessage, 0, "");
      }

      /// <summary>
      /// Each call renders one message and passes its finished table up as sChildMessageHTML with
      /// iChildLevel raised by one, so the oldest ancestor ends up as the outermost table. For a
      /// start message P whose parent is G, where G has no parent, P is drawn at level 0. G is then
      /// drawn at level 1 with two columns: its header cell spans both, and P sits after one
      /// 10-pixel spacer column below a rule.
      /// </summary>
      private string GenerateMessageThreadHTML(BusinessObject.Message message, int iChildLevel, string sChildMessageHTML)
      {
         if (message == null)
         {
            return "";
         }

         try
         {
            StringBuilder message_html = new StringBuilder("<table celspacing='0' celpadding='0' style='table-layout: fixed'>");
            if (iChildLevel > 0)
            {
               for (int i = 0; i < iChildLevel; i++)
               {
                  message_html.Append("<col width='10'/>");
               }
               message_html.Append("<col/><tr><td colspan='" + (iChildLevel + 1).ToString() + "'>");
            }
            else
            {
               message_html.Append("<tr><td>");
            }
            message_html.Append(UI.Messaging.ControlMessageThread.GenerateMessageHeaderHtml(message, "cyviRix.MessageThread.EditMessage"));

            string strMessageContent = message.MessageType.ImplementationFactory.GetMessageContent(message);

            // A null content leaves out the content span.
            if (strMessageContent != null)
            {
               message_html.Append("<span class='std'>" + strMessageContent + "</span><br/>");
            }

            IEntityObjectList<MessageNote> notes = message.MessageNoteMessage.GetSortedList("CreatedDateTime", SortDirection.Ascending);
            if (notes.Count > 0)
            {
               message_html.Append("<span class='std'>Notes:</span>");
               foreach (MessageNote note in notes)
               {
                  message_html.Append(UI.Messaging.ControlMessageNotes.GenerateMessageNoteHtml(note, null, null,"cyviRix.MessageThread.EditNote"));
               }
            }

            message_html.Append("</td></tr>");

            if (sChildMessageHTML != "")
            {
               message_html.Append("<tr><td colspan='" + iChildLevel.ToString() + "'/><td><hr/>");
               message_html.Append(sChildMessageHTML);
               message_html.Append("</td></tr>");
            }

            message_html.Append("</table>");

            // The chain ends at a message whose ParentMessageUid is a DB null, and that message's
            // table is the result.
            if (message.IsDBNullValue("ParentMessageUid") == false)
            {
               return GenerateMessageThreadHTML(message.ParentMessage, iChildLevel + 1, message_html.ToString());
            }
            else
            {
               return message_html.ToString();
            }
         }
         catch (Exception ex)
         {
            // The exception is reported through the application context and an empty string is
            // returned. Each outer call returns what the inner one gives, so a failure at any
            // level empties the whole thread.
            PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex);
         }
         return "";
      }

      public void EditMessage(string messageUid)
      {
         PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.Messaging.FormMessage", new Guid(messageUid));
      }

      public void EditNote(string sMessageNoteUid)
      {
         Guid messageNoteUid = new Guid(sMessageNoteUid);
				// this. reaches the handler's field because the using variable has the same name.
				// The note is loaded into the child context, which is disposed when the block
				// ends.
				using (ObjectContext objectContext = ObjectContextFactory.CreateChildContext(this.objectContext, "MessageNote::CreateChildContext"))
				{
               // get the message note
               MessageNoteFactory messageNoteFactory = new MessageNoteFactory(objectContext);
               MessageNote messageNote = messageNoteFactory.FindObject(messageNoteUid);
               // open it up in a new notes control
               UI.Messaging.ControlMessageNotes controlMessageNotes = new UI.Messaging.ControlMessageNotes();
               controlMessageNotes.OpenNoteEditForm(new PrmDataObject(messageNote));
					
				}
      }

      MessageFactory messageFactory
      {
         get
         {
            return new MessageFactory(objectContext);
         }
      }

      UI.Messaging.ControlMessageThread MessageThreadControl
      {
         get
         {
            // Climbs three parents from ParentControl. A shorter chain throws
            // NullReferenceException, and a different type at the top throws InvalidCastException.
            return (UI.Messaging.ControlMessageThread)ParentControl.Parent.Parent.Parent;  // MessageThreadControl, MessageThread, MessageAreaControl, MessageArea  
         }
      }
   }
}
