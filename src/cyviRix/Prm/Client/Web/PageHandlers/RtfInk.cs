/*
 * Renders the handwriting embedded in a rich-text field as a JPEG picture. The Type query value
 * selects which kind of record is loaded by Uid, and Name picks the field for the comment types,
 * while messages, message notes and patient notes supply their text directly. The RTF helper then
 * extracts serialized ink and an optional graphic-note uid. Ink with a graphic note is drawn onto
 * that note's picture, which is scaled down to at most 1250 pixels wide. Ink alone is drawn on a
 * white canvas sized to its bounds, and text with no ink yields a 1x1 transparent image.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Framework.RTF;
using cyviRix.Framework.Imaging;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class RtfInk : ICyviRixPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:RtfInk"/> class.
        /// </summary>
        public RtfInk()
        {
        }

        /// <summary>
        /// Request.
        /// </summary>
        /// <param name="Request">The Request to process.</param>
        /// <param name="Response">The Response.</param>
        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            // Guid of object
            string uidValue = Request.QueryString["Uid"];
            // Type and Name may be absent. An unknown or missing Type ends the request with no
            // output, and so does an empty or missing Uid.
            string sourceType = Request.QueryString["Type"];
            string fieldName = Request.QueryString["Name"];
            string rtfText = "";

            if (uidValue == null || uidValue == "")
            {
                return;
            }

            // The Uid is parsed before the context check, so a malformed value throws even when
            // the context is gone.
            Guid uid = new Guid(uidValue);

            if (Request.ObjectContext == null || Request.ObjectContext.IsDisposed)
            {
                return;
            }

            // Each branch looks the record up by uid with the CurrentCache load rule and returns
            // without output when nothing is found.
            if (sourceType == "vc")
            {
                // Now build the image and draw on it.
                VisitComment visitComment = Request.ObjectContext.GetObjectFromTable<VisitComment>(uid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                if (visitComment == null)
                {
                    return;
                }

                // Convert.ToString turns a null field value into an empty string, which the check
                // further down treats as having no content.
                rtfText = Convert.ToString(visitComment.GetProperty(fieldName));
            }
            else if (sourceType == "hc")
            {
                // Now build the image and draw on it.
                PatientHistoryComment patientHistoryComment = Request.ObjectContext.GetObjectFromTable<PatientHistoryComment>(uid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                if (patientHistoryComment == null)
                {
                    return;
                }

                rtfText = Convert.ToString(patientHistoryComment.GetProperty(fieldName));
            }
            else if (sourceType == "msg")
            {
                // Now build the image and draw on it.
                Message message = Request.ObjectContext.GetObjectFromTable<Message>(uid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                if (message == null)
                {
                    return;
                }

                // Message text comes from the message type's implementation factory rather than
                // from a stored field, so Name is not used here.
                rtfText = message.MessageType.ImplementationFactory.GetMessageDetail(message);
            }
            else if (sourceType == "MessageNote" || sourceType == "msgNote") // added msgNote, but want to keep MessageNote
            {
                // Now build the image and draw on it.
                MessageNote messageNote = Request.ObjectContext.GetObjectFromTable<MessageNote>(uid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                if (messageNote == null)
                {
                    return;
                }

                rtfText = messageNote.Note;
            }
            else if (sourceType == "xvc")
            {
                // Now build the image and draw on it.
                VisitCommentExtension visitComment = Request.ObjectContext.GetObjectFromTable<VisitCommentExtension>(uid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                if (visitComment == null)
                {
                    return;
                }

                // The extension field holds an XML history of notes, and only the latest note's
                // text goes on to be rendered.
                rtfText = GetMostRecentNote((string)visitComment.GetProperty(fieldName));
            }
            else if (sourceType == "PatientNote")
            {
                PatientNote patientNote = Request.ObjectContext.GetObjectFromTable<PatientNote>(uid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                if (patientNote == null)
                {
                    return;
                }

                rtfText = patientNote.Note;
            }
            else
            {
                return;
            }

            // Only an exactly empty string stops here. A null coming from the Note properties goes
            // on to the RTF helper.
            if (rtfText == "")
            {
                return;
            }

            string contentType;
            ImageFormat imageFormat;

            // Output is always JPEG, whichever branch below builds the picture.
            contentType = "image/jpeg";
            imageFormat = ImageFormat.Jpeg;

            Response.ContentType = contentType;
            imageFormat = ImageFormat.Jpeg;

            Bitmap imgWork = null;
            byte[] inkValue = null;
            Guid graphicNoteUid = Guid.Empty;
            string imgFullString = null;

            // Extract the Handwriting, if it is there
            if (RTF.GetInkFromRtf(rtfText, ref inkValue, ref graphicNoteUid, ref imgFullString) == false)
            {
                // The helper fills inkValue, graphicNoteUid and imgFullString by reference. A
                // false result means no handwriting was found, and a 1x1 transparent bitmap stands
                // in so the response still carries an image.
                imgWork = ImageUtility.CreateColorBitmap(Color.Transparent, 1, 1);
            }
            else
            {
                // CreateInk never returns null, so the writing checks below always pass.
                Microsoft.Ink.Ink writing = ImageUtility.CreateInk(inkValue);


                if (graphicNoteUid != System.Guid.Empty)
                {
                    ListGraphicNote listGraphicNote = Request.ObjectContext.GetObjectFromTable<ListGraphicNote>(graphicNoteUid, Neo.Core.ObjectContext.LoadRules.CurrentCache);
                    using (MemoryStream imgStream = new MemoryStream(listGraphicNote.AttachmentContent))
                    {
                        // A picture wider than 1250 pixels gets a zoom factor that brings its
                        // width to 1250; a 2500-pixel-wide picture gives 1250 / 2500 = 0.5. The
                        // ink is drawn at full scale first and the combined picture is shrunk
                        // afterwards, so the strokes stay aligned with the picture.
                        const int MAX_SIZE = 1250;
                        float zoomFactor = 1.0F;

                        imgWork = new Bitmap(imgStream);
                        if (imgWork.Width > MAX_SIZE)
                        {
                            zoomFactor = (float)MAX_SIZE / (float)imgWork.Width;
                        }

                        if (writing != null)
                        {
                            imgWork = ImageUtility.DrawInkOntoImage(imgWork, writing.Strokes, 1.0F);
                        }

                        if (zoomFactor != 1.0F)
                        {
                            // resize the image
                            int width = Convert.ToInt32(imgWork.Width * zoomFactor);
                            int height = Convert.ToInt32(imgWork.Height * zoomFactor);

                            // With a factor of 0.5, a 2500x1800 picture becomes 1250x900.
                            // Convert.ToInt32 rounds the scaled sizes to integers.
                            Bitmap newImg = new Bitmap(width, height);
                            using (Graphics grp = Graphics.FromImage(newImg))
                            {
                                // High-quality smoothing, offset, compositing and bicubic
                                // interpolation are set so the downscale blends pixels rather than
                                // dropping them.
                                grp.SmoothingMode = SmoothingMode.HighQuality;
                                grp.PixelOffsetMode = PixelOffsetMode.HighQuality;
                                grp.CompositingQuality = CompositingQuality.HighQuality;
                                grp.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                grp.DrawImage(imgWork, new Rectangle(0, 0, width, height), new Rectangle(0, 0, imgWork.Width, imgWork.Height), GraphicsUnit.Pixel);
                            }
                            // The full-size picture is released once the scaled copy replaces it.
                            imgWork.Dispose();
                            imgWork = newImg;
                        }
                    }
                }
                else
                {
                    // Without a graphic note, the canvas size comes from the strokes' pixel
                    // bounds. These are measured against a throwaway 1x1 white bitmap that only
                    // supplies a Graphics context. Because the bounds use the far corner as width
                    // and height, the white canvas reaches from the origin to the lowest,
                    // rightmost stroke.
                    Rectangle rect = ImageUtility.GetBoundingBox(ImageUtility.CreateColorBitmap(Color.White, 1, 1), writing.Strokes);

                    imgWork = ImageUtility.CreateColorBitmap(Color.White, rect.Width, rect.Height);
                    if (writing != null)
                    {
                        imgWork = ImageUtility.DrawInkOntoImage(imgWork, writing.Strokes, 1.0F);
                    }
                }
            }

            // The finished picture is encoded into memory and written as a single byte array.
            using (MemoryStream imgStream = new MemoryStream())
            {
                imgWork.Save(imgStream, imageFormat);
                Response.BinaryWrite(imgStream.ToArray());
            }

            imgWork.Dispose();
        }

        /// <summary>
        /// Parses the XML note history, picks the child of the root with the latest ChangeDate, and
        /// returns its text without one trailing CRLF. Null or empty input gives an empty string.
        /// Every child must carry a ChangeDate that DateTime.Parse accepts, or parsing fails.
        /// </summary>
        private string GetMostRecentNote(string documentText)
        {
            string result = string.Empty;
            string resultNoteText = string.Empty;
            string resultUserName = string.Empty;
            // Now read it in as XML to see when the latest caption was written.
            XmlDocument xmlDoc = new XmlDocument();
            // Clearing the resolver stops the parser from fetching external DTDs or entities
            // referenced by the note text.
            xmlDoc.XmlResolver = null;
            if (documentText == null || documentText.Length == 0)
            {
                return result;
            }

            xmlDoc.LoadXml(documentText);

            DateTime maxChangeDate = DateTime.MinValue;
            // in VisitComment browsing, the xml is arranged as follows:
            // <Notes>
            //      (repeats every time a chagne in the text is made)
            //      <Note ChangeDate= ChangedBy=>
            foreach (XmlNode childNode in xmlDoc.ChildNodes[0])
            {
                XmlAttribute changeDateAttribute = childNode.Attributes["ChangeDate"];
                XmlAttribute changedByAttribute = childNode.Attributes["ChangedBy"];

                DateTime changeDate = DateTime.Parse(changeDateAttribute.Value);
                // Because the comparison is strictly greater-than, the first of several notes
                // sharing the latest date wins. For dates T1 < T2 = T3, the second note is
                // selected.
                if (changeDate > maxChangeDate)
                {
                    // need to reset the last character
                    if (childNode.InnerText.EndsWith("\r\n"))
                    {
                        // Strips exactly one trailing CRLF pair. Any other trailing whitespace
                        // remains.
                        resultNoteText = childNode.InnerText.Substring(0, childNode.InnerText.Length - 2);
                    }
                    else
                    {
                        resultNoteText = childNode.InnerText;
                    }
                    resultUserName = changedByAttribute.Value;
                    maxChangeDate = changeDate;
                }
            }

            if (resultNoteText.Length > 0)
            {
                result = resultNoteText;
            }

            return result;
        }

    }
}
