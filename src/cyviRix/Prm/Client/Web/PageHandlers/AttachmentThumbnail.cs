/*
 * Returns the stored thumbnail of one attachment, looked up by the AttachmentUid query value. A
 * missing record or a null thumbnail column returns the no-photo placeholder GIF.
 * ObjectDisposedException, whether thrown directly or wrapped in a data-layer exception, ends the
 * request quietly, while other data-layer errors are rethrown.
 */
using System;
using System.IO;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Prm.Client.UtilityLibrary;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class AttachmentThumbnail : ICyviRixPage
    {
        public AttachmentThumbnail()
        {
        }

        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            string attachmentUid = Request.QueryString["AttachmentUid"];
            if (attachmentUid == null || attachmentUid == "")
            {
                return;
            }
            // A malformed uid string makes the Guid constructor throw before the context is
            // checked.
            Guid uid = new Guid(attachmentUid);

            // A disposed context cannot load objects, so the request returns without writing
            // anything.
            if (Request.ObjectContext == null || Request.ObjectContext.IsDisposed)
            {
                return;
            }
            try
            {
                AttachmentFactory attachmentFactory = new AttachmentFactory(Request.ObjectContext);
                Attachment obj = attachmentFactory.FindObject(uid);
                if (obj == null || obj.IsDBNullValue("ThumbnailAttachmentContent"))
                {
                    Response.ContentType = "image/gif";
                    string resourcePath;
                    Response.BinaryWrite(WebFileReader.GetFileAsByteArray(@"..\Images\noPhoto.gif", out resourcePath));
                    return;
                }
                // Only the exact lower-case value "jpeg" is labelled image/jpeg. Every other
                // stored type is sent under text/html, although the bytes written are the same.
                string fileExtension = obj.ThumbnailAttachmentContentType;
                if (fileExtension == "jpeg")
                {
                    Response.ContentType = "image/jpeg";
                }
                else
                {
                    Response.ContentType = "text/html";
                }
                // The stream only wraps the stored array, and ToArray hands a copy of its contents
                // to the response.
                using (MemoryStream imgStream = new MemoryStream(obj.ThumbnailAttachmentContent))
                {
                    Response.BinaryWrite(imgStream.ToArray());
                }
            }
            catch (System.ObjectDisposedException)
            {
                // Ignore "The underlying connection was closed" because it's being closed deliberately.
            }
            catch (Neo.Core.NeoException ex)
            {
                // Only a data-layer exception whose direct inner exception is
                // ObjectDisposedException is swallowed. Deeper nesting is not examined.
                System.ObjectDisposedException innerEx = ex.InnerException as System.ObjectDisposedException;
                if (innerEx == null)
                {
                    // Throw the Exception only if it is not becuase the RTF browsing threads were closed 
                    throw;
                }
                // Ignore "The underlying connection was closed" because it's being closed deliberately.
            }
        }
    }
}
