/*
 * Serves one stored attachment, chosen either by its uid or by a group uid plus a file name.
 * Content types that are not images are written back as raw bytes with a matching MIME type.
 * Images and graphic notes are decoded into a Bitmap, have any stored ink strokes drawn over them,
 * and are re-encoded as JPEG or GIF. An attachment whose stored content size is zero is first read
 * from its linked file path, and that borrowed content is cleared again once the image has been
 * sent. A record that cannot be found gets a bundled placeholder image.
 */
using System;
using System.IO;
using System.Drawing;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Framework.Exceptions;
using cyviRix.Framework.RTF;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class AttachmentContent : ICyviRixPage
    {
        public AttachmentContent()
        {
        }

        /// <summary>
        /// Query values are used as given. When all three are empty, nothing is written. A
        /// malformed uid string makes the Guid constructor throw.
        /// </summary>
        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            bool isPartialAttachment = false;
            string attachmentUid = Request.QueryString["AttachmentUid"];
            string attachmentGroupUid = Request.QueryString["AttachmentGroupUid"];
            string fileName = Request.QueryString["FileName"];
            if (Uty.IsStringEmpty(attachmentUid) && Uty.IsStringEmpty(attachmentGroupUid) && Uty.IsStringEmpty(fileName))
            {
                return;
            }
            // A fixed uid value skips the lookup and returns a bundled image from the images
            // folder, so this path works even when there is no object context.
            if (attachmentUid == "DAW")
            {
                Response.ContentType = "image/gif";
                string resourcePath;
                Response.BinaryWrite(WebFileReader.GetFileAsByteArray(@"..\Images\daw_box.bmp", out resourcePath));
                return;
            }

            // Every path below needs the object context for database lookups, so a missing context
            // is reported as a developer error that includes the request URL.
            if (Request.ObjectContext == null)
            {
                throw new DeveloperException("The Request ObjectContext is NULL (" + Request.Url.ToString() + ")");
            }

            AttachmentFactory attachmentFactory = new AttachmentFactory(Request.ObjectContext);

            Guid uid = Guid.Empty;
            // A direct uid takes priority. Otherwise the group uid and file name are used
            // together, and the first matching attachment's uid is taken; if nothing matches,
            // nothing is written.
            if (!Uty.IsStringEmpty(attachmentUid))
            {
                uid = new Guid(attachmentUid);
            }
            else
            {
                Attachment attachment = attachmentFactory.FindFirst("AttachmentGroupUid = {0} AND FileName = {1}", new Guid(attachmentGroupUid), fileName);
                if (attachment == null)
                {
                    return;
                }
                uid = attachment.AttachmentUid;
            }

            // The record is fetched by uid even on the group-and-name path. An unknown uid returns
            // the no-photo placeholder rather than an empty response.
            Attachment obj = attachmentFactory.FindObject(uid);
            if (obj == null)
            {
                Response.ContentType = "image/gif";
                string resourcePath;
                Response.BinaryWrite(WebFileReader.GetFileAsByteArray(@"..\Images\noPhoto.gif", out resourcePath));
                return;
            }

            // This is the default format, and only the GIF case changes it. Graphic notes and
            // every JPEG or BMP type therefore leave as JPEG.
            System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;

            // A stored size of zero marks a linked attachment whose bytes live in a file.
            // LoadLinkedAttachment fills RawAttachment.AttachmentContent in memory, and the flag
            // lets that content be cleared after sending.
            if (obj.AttachmentContentSize == 0)
            {
                LoadLinkedAttachment(obj);
                isPartialAttachment = true;
            }

            // A graphic note takes priority over the attachment's own content type and is always
            // rendered as a JPEG.
            if (obj.GraphicNoteUid != Guid.Empty)
            {
                Response.ContentType = "image/jpeg";
                imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
            }
            else
            {
                // Without a usable content type the bytes cannot be classified, so they are sent
                // unchanged as a generic binary stream.
                if (obj.IsDBNullValue("AttachmentContentType") || obj.AttachmentContentType == "")
                {
                    Response.ContentType = "application/octet-stream";
                    Response.BinaryWrite(obj.RawAttachment.AttachmentContent);
                    return;
                }

                // Matching ignores case, and image types match with or without a leading dot.
                // .pdf, .doc and .docx match only with the dot, so a type of 'pdf' falls through
                // to the octet-stream default. Only the image cases break out to the re-encoding
                // below.
                switch (obj.AttachmentContentType.ToLower())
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
                        Response.BinaryWrite(obj.RawAttachment.AttachmentContent);

                        return;

                    case ".docx":
                    case ".doc":
                        Response.ContentType = "application/msword";
                        Response.BinaryWrite(obj.RawAttachment.AttachmentContent);
                        return;

                    default:
                        Response.ContentType = "application/octet-stream";
                        Response.BinaryWrite(obj.RawAttachment.AttachmentContent);
                        return;
                }
            }

            // The finally block disposes img, so any replacement must dispose the previous image
            // first, as the ink step does.
            Image img = null;
            try
            {
                // For graphic notes the background picture comes from GraphicNote, while the ink
                // overlay is still read from RawAttachment.InkImage.
                if (obj.GraphicNoteUid != Guid.Empty)
                {
                    img = CreateImage(obj.GraphicNote.AttachmentContent);
                }
                else
                {
                    img = CreateImage(obj.RawAttachment.AttachmentContent);
                }

                // CreateInk returns an empty Ink object when no ink is stored. This check
                // therefore passes every time, and the image is always redrawn through
                // DrawInkOntoImage, with zero strokes in the empty case.
                Microsoft.Ink.Ink writing = CreateInk(obj.RawAttachment.InkImage);
                if (writing != null)
                {
                    Image imgWithInk = DrawInkOntoImage(img, writing.Strokes, 1.0F);
                    img.Dispose();
                    img = imgWithInk;
                }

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

                // The borrowed file content is dropped and the size is reset to zero, so the
                // in-memory object again looks like an unloaded linked attachment.
                if (isPartialAttachment)
                {
                    obj.RawAttachment.AttachmentContent = null;
                    obj.AttachmentContentSize = 0;
                }
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                }
            }
        }

        /// <summary>
        /// Always returns an Ink object. It is empty when inkValue is null and is otherwise loaded
        /// from the serialized ink bytes.
        /// </summary>
        private Microsoft.Ink.Ink CreateInk(byte[] inkValue)
        {
            Microsoft.Ink.Ink result = new Microsoft.Ink.Ink();
            if (inkValue != null)
            {
                result.Load(inkValue);
            }
            return result;
        }

        /// <summary>
        /// Decodes the bytes into a Bitmap. Any exception thrown while decoding is swallowed, and
        /// null is returned instead.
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

        /// <summary>
        /// Copies the image into a new Bitmap and renders the strokes on top at the given scale.
        /// The caller still owns the source image and must dispose it.
        /// </summary>
        private Image DrawInkOntoImage(Image image, Microsoft.Ink.Strokes strokes, float zoomFactor)
        {
            Image img = new Bitmap(image);
            using (Graphics grph = Graphics.FromImage(img))
            {
                Microsoft.Ink.Renderer ink = new Microsoft.Ink.Renderer();
                ink.Scale(zoomFactor, zoomFactor);

                ink.Draw(grph, strokes);
            }

            return img;
        }

        /// <summary>
        /// Reads the whole linked file at FilePath into RawAttachment.AttachmentContent. An empty
        /// path leaves the content unset. Any read failure substitutes a bundled missing-link
        /// image, so the caller still has something to render.
        /// </summary>
        private void LoadLinkedAttachment(Attachment attachment)
        {
            try
            {
                if (string.IsNullOrEmpty(attachment.FilePath))
                {
                    return;
                }

                byte[] fileContent;
                System.IO.FileStream oFileStream = new System.IO.FileStream(attachment.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                fileContent = new byte[oFileStream.Length];
                oFileStream.Read(fileContent, 0, (int)oFileStream.Length);
                oFileStream.Close();

                attachment.RawAttachment.AttachmentContent = fileContent;
            }
            catch
            {
                string resourcePath;
                attachment.RawAttachment.AttachmentContent = WebFileReader.GetFileAsByteArray(@"..\Images\missingLinkAttachment.GIF", out resourcePath);
            }

        }
    }
}
