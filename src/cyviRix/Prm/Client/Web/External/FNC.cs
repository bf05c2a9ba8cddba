/*
 * Lets script in a hosted web page open attachments, edit notes and change a note's services, with
 * each public method taking plain strings or flags from the page and forwarding them to the owning
 * form's controls. The note methods cast the parent form to FormAsync and its MainControl to
 * ControlNoteBase. When either cast fails, they do nothing or return null, false or an empty
 * string. Attachment viewers are started through PrmForm.StartThreadedFormAsync and configured
 * before their load event is set. Diagnosis codes toggled by the page accumulate in a list kept
 * per handler instance.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Neo.Core;
using cyviRix.Prm.Client.UI.BaseControls;

using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using System.Collections.Generic;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.Messaging;
using Microsoft.JScript;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.Report;
using System.Threading.Tasks;
using cyviRix.Framework.NeoWrapper;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Ink;
using System.IO;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// To handle all FNC operations executed from JS.
    /// </summary>
    public class FNC : ExternalHandler
    {
        /// <summary>
        /// Each code appears at most once, because QueueDiagnosis adds a code only when it is
        /// absent and removes it otherwise.
        /// </summary>
        List<string> codesDx = new List<string>();

        // Constructor
        public FNC(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
        }

        /// <summary>
        /// User want to open attention on Attachment link.
        /// </summary>
        /// <param name="strAttachmentUid"></param>
        public void OpenAttachment(string strAttachmentUid)
        {
            EventWaitHandle eventLoaded;

            var formAsync = PrmForm.StartThreadedFormAsync(typeof(ControlAttachmentViewer), out eventLoaded);

            ControlAttachmentViewer viewer = formAsync.MainControl as ControlAttachmentViewer;

            //Checks if openning RPN form from applications that are allowing only ReadOnly attachments (i.e. LabApp)
            if (PrmApplication.ApplicationContext.CurrentUser.GetOtherSettings<bool>("RPNAttachmentsReadOnly"))
            {
                // Read-only is forced only when the current user's RPNAttachmentsReadOnly setting
                // is true; otherwise the viewer keeps its own default.
                viewer.IsReadOnly = true;
            }
            // A string that is not a valid GUID throws here, after the threaded form has already
            // been started.
            viewer.LoadAttachment(ControlAttachmentViewer.LoadUidType.AttachmentUid, new Guid(strAttachmentUid));

            viewer.AttachmentDeleted += Viewer_AttachmentDeleted; 
            // Set last, once the read-only flag, the loaded attachment and the delete handler are
            // all in place on the viewer.
            eventLoaded.Set();
        }

        /// <summary>
        /// Only a FormRPN parent is flagged for refresh; any other parent form ignores the
        /// deletion.
        /// </summary>
        private void Viewer_AttachmentDeleted(object sender, EventArgs e)
        {
            var formRPN = this.parentForm as FormRPN;
            if (formRPN != null)
            {
                formRPN.NeedsRefreshing = true;
            }
        }

        /// <summary>
        /// User want to open attention on Relationsip Attachment link.
        /// </summary>
        /// <param name="relAttachmentUid"></param>
        public void OpenRelAttachment(string relAttachmentUid)
        {
            EventWaitHandle eventLoaded;
            // Unlike OpenAttachment, this passes the handler's objectContext (the browser
            // control's, when the parent control is a PrmWebBrowser) and makes the whole form
            // read-only regardless of user settings.
            var formAsync = PrmForm.StartThreadedFormAsync(typeof(ControlAttachmentViewer), out eventLoaded, objectContext);
            formAsync.IsReadOnly = true;
            ControlAttachmentViewer viewer = formAsync.MainControl as ControlAttachmentViewer;

            viewer.LoadAttachment(ControlAttachmentViewer.LoadUidType.RelationshipUid, new Guid(relAttachmentUid));
            eventLoaded.Set();
        }

        /// <summary>
        /// User want to open edit form for note.
        /// </summary>
        /// <param name="sMessageNoteUid"></param>
        public void EditNote(string sMessageNoteUid)
        {
            Guid messageNoteUid = new Guid(sMessageNoteUid);
            // The note is looked up in a child of the handler's object context, which is disposed
            // once OpenNoteEditForm returns.
            using (ObjectContext context = ObjectContextFactory.CreateChildContext(objectContext, "MessageNote::CreateChildContext"))
            {
                MessageNoteFactory factory = new MessageNoteFactory(context);
                MessageNote messageNote = factory.FindObject(messageNoteUid);
                ControlMessageNotes controlNote = new ControlMessageNotes();

                controlNote.OpenNoteEditForm(new PrmDataObject(messageNote));
            }
        }

        /// <summary>
        /// User is selecting a diagnosis to be removed
        /// </summary>
        /// <param name="codeValue"></param>
        public void QueueDiagnosis(string codeValue)
        {
            // Acts as a toggle: a first call with "A" adds it, a second removes it, and a third
            // adds it again.
            if (codesDx.Contains(codeValue))
            {
                codesDx.Remove(codeValue);
                return;
            }
            codesDx.Add(codeValue);
        }

        public void SetNegation(string vpStr, string negationReason)
        {
            FormAsync formAsync = this.ParentForm as FormAsync;
            if (formAsync != null)
            {
                var controlNote = formAsync.MainControl as ControlNoteBase;
                if (controlNote != null)
                {
                    controlNote.SetNegationReason(vpStr, negationReason);
                }
            }
        }

        /// <summary>
        /// Returns the matching visit procedure's UID as text, or null when there is no match or no
        /// note control.
        /// </summary>
        public string VisitProcedureExists(bool isPerformed, string procCode)
        {
            FormAsync formAsync = this.ParentForm as FormAsync;
            if (formAsync != null)
            {
                var controlNote = formAsync.MainControl as ControlNoteBase;
                if (controlNote != null)
                {
                    VisitProcedure visitProcedure = controlNote.VisitProcedureExists(isPerformed, procCode);
                    if (visitProcedure != null)
                    {
                        return visitProcedure.VisitProcedureUid.ToString();
                    }
                }
            }
            return null;
        }

        public string GetNegationReason(string visitProcedureUid)
        {
            // The GUID is parsed before the form checks, so a malformed UID throws even when no
            // note control is present.
            var guid = new Guid(visitProcedureUid);
            FormAsync formAsync = this.ParentForm as FormAsync;
            if (formAsync != null)
            {
                var controlNote = formAsync.MainControl as ControlNoteBase;
                if (controlNote != null)
                {
                    VisitProcedure visitProcedure = controlNote.VisitProcedureExists(guid);
                    // Null is also returned when the procedure exists but has no negation reason.
                    if (visitProcedure != null && visitProcedure.NegationReason != null)
                    {
                        return visitProcedure.NegationReason.Name;
                    }
                }
            }
            return null;
        }

        public ArrayObject GetNegationReasons()
        {
            var ls = new List<string>();
            // Uses its own default object context rather than the handler's, and disposes it after
            // the names are collected.
            using (ObjectContext oc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                ListNegationReasonFactory factory = new ListNegationReasonFactory(oc);
                // Only reasons whose Inactive flag is false are fetched, and they are sorted by
                // Name ascending, so the returned array keeps that order.
                var nr = factory.Find("Inactive={0}", false);
                nr.Sort("Name", SortDirection.Ascending);
                foreach (var reason in nr)
                {
                    // Repeated names are dropped; for example, fetched names A, A, B yield A, B.
                    if (ls.Contains(reason.Name) == false)
                        ls.Add(reason.Name);
                }
            }
            // Converted to a JScript array so the page script receives a native array object.
            return GlobalObject.Array.ConstructArray(ls.ToArray());
        }

        public bool ChangeSOToSP(string vpUidStr)
        {
            var status = false;
            FormAsync formAsync = this.ParentForm as FormAsync;
            if (formAsync != null)
            {
                var controlNote = formAsync.MainControl as ControlNoteBase;
                if (controlNote != null)
                {
                    // False is returned when no note control is available; otherwise the control's
                    // own result is passed through.
                    status  = controlNote.ChangeSOToSP(vpUidStr);
                }
            }
            return status;
        }

        public string AddService(string procCode, bool isPerformed)
        {
            // An empty string, not null, tells the page that no service was added.
            string visitprocedureUidStr = string.Empty;
            FormAsync formAsync = this.ParentForm as FormAsync;
            if (formAsync == null)
            {
                return visitprocedureUidStr;
            }

            var controlNote = formAsync.MainControl as ControlNoteBase;
            if (controlNote == null)
            {
                return visitprocedureUidStr;
            }

            Task<string> task = controlNote.AddService(procCode, isPerformed);
            int timeout = 60000; // 60 secs
            // SpinUntil returns true when the condition held and false when the 60000 ms ran out.
            bool taskEnded = SpinWait.SpinUntil(() =>
            {
                Application.DoEvents();
                return task.IsCanceled || task.IsCompleted || task.IsFaulted;
            }, timeout);

            if (taskEnded)
            {
                // Only a task that ran to completion yields its result; a timeout, cancellation or
                // fault all return an empty string.
                if (task.Status == TaskStatus.RanToCompletion)
                    return task.Result;
            }
            return string.Empty;

      }

        public bool RemoveService(string visitProcedureUidStr)
        {
            var status = false;
            FormAsync formAsync = this.ParentForm as FormAsync;
            if (formAsync != null)
            {
                var controlNote = formAsync.MainControl as ControlNoteBase;
                if (controlNote != null)
                {
                    // False is returned when no note control is available; otherwise the control's
                    // result is passed through.
                    status = controlNote.RemoveService(visitProcedureUidStr);
                }
            }
            return status;
        }

        private System.Drawing.Imaging.ImageFormat GetImageFormat(Attachment attachment)
        {
            ImageFormat imageFormat = ImageFormat.Jpeg;

            // A null or empty content type, as judged by Uty.IsStringEmpty, becomes "" and so
            // falls through to JPEG.
            string attachmentContentType = Uty.IsStringEmpty(attachment.AttachmentContentType) ? "" : attachment.AttachmentContentType.ToUpper();

            // The comparison ignores case after ToUpper: ".tif" becomes ".TIF" and gives TIFF,
            // while "TIFF" matches neither value and stays JPEG.
            if (attachmentContentType == ".TIF" || attachmentContentType == "TIF")
            {
                imageFormat = ImageFormat.Tiff;
            }
            return imageFormat;
        }

        private Ink CreateInk(byte[] inkValue)
        {
            Ink ink = new Ink();
            // A null value yields an empty Ink object rather than null.
            if (inkValue != null)
                ink.Load(inkValue);

            return ink;
        }

        private Image CreateImage(byte[] imageValue)
        {
            // A null array throws here, outside the try. The stream is left open because a Bitmap
            // built from a stream needs that stream for the bitmap's lifetime.
            MemoryStream memoryStream = new MemoryStream(imageValue);
            try
            {
                Image image = new Bitmap(memoryStream);
                return image;
            }
            catch (Exception)
            {
                // Bytes that cannot be decoded as an image give null instead of an exception.
                return null;
            }
        }

        private Image DrawInkOntoImage(Image image, Strokes strokes, float zoomFactor)
        {
            // Strokes are drawn on a copy, so the caller's image is unchanged and the caller owns
            // the returned bitmap.
            Image newImage = new Bitmap(image);
            Graphics graphic = Graphics.FromImage(newImage);
            Renderer renderer = new Renderer();
            // The same factor scales both axes; a zoomFactor of 2 draws every stroke at twice its
            // ink size.
            renderer.Scale(zoomFactor, zoomFactor);
            renderer.Draw(graphic, strokes);
            graphic.Dispose();

            return newImage;
        }
    }
}
