/*
 * Serves the attachment linked to an education form list entry, found by the EduFormUid query
 * value. Missing content gives an empty HTML body, content with no type is sent as HTML bytes, and
 * PDF and Word types are passed through with their MIME types. XML content becomes HTML through
 * the form wrapper when a stylesheet is available, and is otherwise sent as raw XML. JPEG, BMP and
 * GIF types are decoded and re-encoded as images.
 */
using System;
using System.IO;
using System.Drawing;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.FrameworkBO;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class EduForm : ICyviRixPage
    {
        public EduForm()
        {
        }

        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            // A missing or empty uid ends the request with no output. A malformed uid makes the
            // Guid constructor throw.
            string eduFormUid = Request.QueryString["EduFormUid"];
            if (eduFormUid == null || eduFormUid == "")
            {
                return;
            }
            Guid uid = new Guid(eduFormUid);

            ListEduFormFactory fact = new ListEduFormFactory(Request.ObjectContext);
            ListEduForm prc = fact.FindObject(uid);
            // Each link in the chain is checked. A missing form, attachment or raw record, or a
            // null content column, ends in an empty HTML body rather than an exception.
            if (prc == null || prc.Attachment == null || prc.Attachment.RawAttachment == null ||
                (prc.Attachment.RawAttachment.IsDBNullValue("AttachmentContent")))
            {
                Response.ContentType = "text/html";
                Response.Write("");

                return;
            }

            // With no usable content type, the stored bytes are sent as HTML without inspection.
            if (prc.Attachment.IsDBNullValue("AttachmentContentType") || prc.Attachment.AttachmentContentType == "")
            {
                Response.ContentType = "text/html";
                Response.BinaryWrite(prc.Attachment.RawAttachment.AttachmentContent);
                return;
            }
            System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;

            // Matching ignores case. Image types and xml match with or without a leading dot,
            // while .pdf, .doc and .docx need the dot; anything else is sent as HTML bytes.
            switch (prc.Attachment.AttachmentContentType.ToLower())
            {
                case ".jpeg":
                case "jpeg":
                case ".jpg":
                case ".bmp":
                case "jpg":
                case "bmp":
                    Response.ContentType = "image/jpeg";
                    imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".gif": 
                case "gif":
                    Response.ContentType = "image/gif";
                    imageFormat = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case ".pdf":
                    Response.ContentType = "application/pdf";
                    Response.BinaryWrite(prc.Attachment.RawAttachment.AttachmentContent);

                    return;

                case ".docx":
                case ".doc":
                    Response.ContentType = "application/msword";
                    Response.BinaryWrite(prc.Attachment.RawAttachment.AttachmentContent);
                    return;
                case ".xml":
                case "xml":
                    Response.ContentType = "text/html; charset=utf-8";

                    Request.ObjectContext.UnMarkAsLoaded(typeof(Attachment));
                    Request.ObjectContext.UnMarkAsLoaded(typeof(RawAttachment));

                    McKessonEduForm mckessonEduForm = new McKessonEduForm(prc);
                    // With a stylesheet, the XML is rendered to HTML. Otherwise the raw XML text
                    // is written under the same HTML content type.
                    if (mckessonEduForm.HasXsl)
                    {
                        Response.Write(mckessonEduForm.GetHTML());
                    }
                    else
                    {
                        Response.Write(mckessonEduForm.XmlDoc.OuterXml);
                    }
                    return;

                default:
                    Response.ContentType = "text/html";
                    Response.BinaryWrite(prc.Attachment.RawAttachment.AttachmentContent);
                    return;
            }

            // Only JPEG, BMP and GIF types reach this point. The decoded picture is re-encoded in
            // the chosen format, so BMP input leaves as JPEG.
            Image img = null;
            img = CreateImage(prc.Attachment.RawAttachment.AttachmentContent);

            using (MemoryStream imgStream = new MemoryStream())
            {
                try
                {
                    img.Save(imgStream, imageFormat);
                    Response.BinaryWrite(imgStream.ToArray());
                }
                finally
                {
                    imgStream.Close();
                }
            }
        }
        /// <summary>
        /// Decodes the bytes into a Bitmap and returns null if decoding throws.
        /// </summary>
        private Image CreateImage(byte[] imageValue)
        {
            MemoryStream sStreamData = new MemoryStream(imageValue);
            try
            {
                Image image = new Bitmap(sStreamData);
                return image;
            }
            catch
            {
                return null;
            }
        }

    }
}
