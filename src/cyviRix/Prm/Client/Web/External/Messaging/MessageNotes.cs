/*
 * Supplies the HTML list of notes for the message shown by the parent ControlMessageNotes, and
 * handles creating and editing those notes. GetHTML reads the message's notes oldest first, joins
 * each note's own HTML with alternating backgrounds and tidies line breaks with
 * StripTrailingBreaks. CreateNewNote and EditNote both take an object context from
 * CreateChildContext and build or find the note through a MessageNoteFactory on it. They then hand
 * the note to the notes control's edit form and detach the context from the parent form before the
 * using block disposes it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Neo.Core;

using cyviRix.Framework.NeoWrapper;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Infra.PrmDataProvider;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.LinkingFramework;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ConfigurationWindow;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ListBuilder;
using cyviRix.Prm.Client.Infra;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Report;

namespace cyviRix.Prm.Client.Web.External.Messaging
{
   public class MessageNotes : ExternalHandler
   {
      # region Constructor

      public MessageNotes(PrmDOForm parentForm, UserControl parentControl)
         : base(parentForm,parentControl)
      {
      }

      /// <summary>
      /// parentForm is not passed on here; only parentControl reaches the base class.
      /// </summary>
      public MessageNotes(PrmForm parentForm, UserControl parentControl):
         base(parentControl)
      {
      }

      public override void Dispose()
      {
         base.Dispose();
      }

      # endregion

      # region Frontside Event Handling

      /// <summary>
      /// Drops line breaks that end a table cell and moves breaks that follow a closing font tag
      /// inside it. The first pass removes any run of br tags followed only by whitespace and
      /// closing tags up to &lt;/td&gt;, so 'text&lt;br/&gt; &lt;br&gt;&lt;/font&gt;&lt;/td&gt;'
      /// becomes 'text&lt;/font&gt;&lt;/td&gt;'. The second pass turns
      /// '&lt;/font&gt;&lt;br/&gt;&lt;br/&gt;' into '&lt;br/&gt;&lt;br/&gt;&lt;/font&gt;' and
      /// matches only the exact lowercase '&lt;br/&gt;' form. Null or empty input is returned
      /// unchanged.
      /// </summary>
      public static string StripTrailingBreaks(string s)
      {
         if (string.IsNullOrEmpty(s))
         {
            return s;
         }
         string pattern = "([ ]*<br[ /]*>)+([ \f\n\r\t\v]*(?:</[^>]*>)*[ \f\n\r\t\v]*</td>)";
         string replacement = "$2";
         Regex rgx = new Regex(pattern);
         string stripped = rgx.Replace(s, replacement);

         pattern = "(</font>)((?:<br/>)+)";
         replacement = "$2$1";
         rgx = new Regex(pattern);
         stripped = rgx.Replace(stripped, replacement);
         return stripped;
      }

      public string GetHTML()
      {
         StringBuilder sb = new StringBuilder();
         try
         {
            IEntityObjectList<MessageNote> noteList = MessageNotesControl.MessageObject.MessageNoteMessage.GetSortedList("CreatedDateTime", SortDirection.Ascending);
            if (noteList.Count > 0)
            {
               // for row highlighting
               bool oddRow = true;
               foreach (MessageNote note in noteList)
               {
                  // oddRow starts true, so the first note gets whitesmoke and later notes
                  // alternate with white.
                  sb.Append(note.GetNoteHTML("onEditNote", oddRow ? " bgcolor='whitesmoke' " : " bgcolor='white' "));
                  oddRow = !oddRow;
               }
               return StripTrailingBreaks(sb.ToString());
            }
            else
            {
               return "<span class='std std'>This message does not have any notes.</span>";
            }
         }
         catch (Exception ex)
         {
            // On failure the exception is logged, then returned as encoded text together with
            // whatever note HTML was built before it.
            Logging.LogException(Logging.MyAppLogger, "Exception saving Configuration ignored: ", ex);

            HtmlWriter wr = new HtmlWriter();
            return "<br/>Exception: " + wr.HTMLEncode(ex.ToString()) + "<br/>" + wr.HTMLEncode(sb.ToString());
         }
      }

      public void buttonNote_Click(object sender, EventArgs e)
      {
         CreateNewNote();
      }

      public void CreateNewNote()
      {
         // If we are in read-only mode don't create notes.
         if ((ParentForm != null) && (ParentForm is UI.Messaging.FormMessage && ((UI.Messaging.FormMessage)ParentForm).IsReadOnly))
         {
            MessageBox.Show(ParentForm, "This message is currently locked and opened in read-only mode.  Cannot create a new note at this time.", "Message in Read-Only Mode", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
         }

         // A non-null DateCompletedNull is treated as a completed message, which needs the
         // AddNoteCompletedMessage permission. Both guards return before any context is made, so a
         // refusal leaves nothing to clean up.
         if (MessageNotesControl.MessageObject.DateCompletedNull != null)
         {
            if (!PrmApplication.ApplicationContext.SecurityAccessControl.GetPermission("AddNoteCompletedMessage").Allow)
            {
               MessageBox.Show(ParentForm, "This message is completed and you do not have permission to add a note to " +
                  "a completed message.  Cannot create a new note at this time.", "Message is Completed", 
                  MessageBoxButtons.OK, MessageBoxIcon.Information);
               return;
            }

         }

         Guid newUid = Guid.NewGuid();

         using (ObjectContext newContext = CreateChildContext(newUid))
         {
            newContext.UnMarkAsLoaded(typeof(UserPRM));
            newContext.UnMarkAsLoaded(typeof(cyviRix.Prm.BusinessObject.Person));

            MessageNoteFactory factory = new MessageNoteFactory(newContext);

            MessageNote newMessageNote = factory.CreateObject(newUid);
            // The owning message, author and creation time are set before the edit form opens.
            newMessageNote.MessageUid = MessageNotesControl.MessageObject.MessageUid;
            newMessageNote.CreatedByUid = PrmApplication.RuntimeContext.CurrentUserGuid;
            newMessageNote.CreatedDateTime = DateTime.Now;

            MessageNotesControl.OpenNoteEditForm(new PrmDataObject(newMessageNote));

            if (ParentForm != null)
            {
               // The context is detached only when there is a parent form; the using block
               // disposes it in both cases.
               ParentForm.DetachChildContext(newContext);
            }
         }
      }

      public void EditNote(string sMessageNoteUid)
      {
         Guid messageNoteUid = new Guid(sMessageNoteUid);
         using (ObjectContext objectContext = CreateChildContext(messageNoteUid))
         {
            MessageNoteFactory factory = new MessageNoteFactory(objectContext);
            MessageNote messageNote = factory.FindObject(messageNoteUid);
            MessageNotesControl.OpenNoteEditForm(new PrmDataObject(messageNote));

            if (ParentForm != null)
            {
               ParentForm.DetachChildContext(objectContext);
            }
         }
      }

      /// <summary>
      /// With a parent form, the context comes from that form, and the later DetachChildContext
      /// call releases it from the form. Without a parent form, a child of this handler's
      /// objectContext is created.
      /// </summary>
      private ObjectContext CreateChildContext(Guid NewUid)
      {
         if (ParentForm == null)
         {
            return ObjectContextFactory.CreateChildContext(objectContext, "MessageNote::CreateChildContext");
         }
         return ParentForm.GetChildObjectContext();
      }


      MessageNoteFactory messageNoteFactory
      {
         get
         {
            return new MessageNoteFactory(objectContext);
         }
      }

      UI.Messaging.ControlMessageNotes MessageNotesControl
      {
         get
         {
            // Casts the immediate parent of ParentControl; any other parent type throws
            // InvalidCastException.
            return (UI.Messaging.ControlMessageNotes)ParentControl.Parent;
         }
      }

      # endregion
   }
}
