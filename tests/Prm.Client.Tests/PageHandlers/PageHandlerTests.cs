/*
 * Tests several pages of the page protocol against rows in a test store. These cover attachment
 * thumbnails, edu-form images, raw attachments, provider signatures and the ink hidden in RTF
 * notes of several record types. Each test inserts rows, makes the request a browser would make,
 * and checks the bytes, content type and, for drawn ink, the pixels. A last test checks that the
 * protocol refuses to create things that are not pages.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser.Protocol;
using Xunit;

namespace Prm.Client.Tests.PageHandlers
{
    public class PageHandlerTests
    {
        [Fact]
        public void ThumbnailComesBackAsJpeg()
        {
            var data = new PageData();
            byte[] thumbnail = PageData.WhiteImage(8, 8, ImageFormat.Jpeg);
            // The thumbnail and its type sit on the Attachment row itself, so no RawAttachment row
            // is needed.
            Guid uid = data.Insert(typeof(Attachment), "ThumbnailAttachmentContent", thumbnail, "ThumbnailAttachmentContentType", "jpeg");

            string contentType;
            Assert.Equal(thumbnail, data.Request("AttachmentThumbnail", "AttachmentUid=" + uid, out contentType));
            Assert.Equal("image/jpeg", contentType);
        }

        [Fact]
        public void EduFormImageComesBackAsItsType()
        {
            var data = new PageData();
            Guid attachment = data.Insert(typeof(Attachment), "AttachmentContentType", ".gif");
            // The bytes are PNG while the stored type is ".gif"; the test expects a real GIF of
            // the same 30 × 20 size, so the image is re-encoded to the stored type.
            data.Insert(typeof(RawAttachment), "AttachmentUid", attachment, "AttachmentContent", PageData.WhiteImage(30, 20, ImageFormat.Png));
            Guid eduForm = data.Insert(typeof(ListEduForm), "AttachmentUid", attachment);

            string contentType;
            byte[] content = data.Request("EduForm", "EduFormUid=" + eduForm, out contentType);

            Assert.Equal("image/gif", contentType);
            using (var image = new Bitmap(new MemoryStream(content)))
            {
                Assert.Equal(ImageFormat.Gif, image.RawFormat);
                Assert.Equal(new Size(30, 20), image.Size);
            }
        }

        [Fact]
        public void RawAttachmentComesBackAsItsBytes()
        {
            var data = new PageData();
            byte[] bytes = { 9, 8, 7 };
            // Only a RawAttachment row exists, with no type; the answer is still image/jpeg.
            Guid uid = data.Insert(typeof(RawAttachment), "AttachmentContent", bytes);

            string contentType;
            Assert.Equal(bytes, data.Request("RawAttachmentHandler", "AttachmentUid=" + uid, out contentType));
            Assert.Equal("image/jpeg", contentType);
        }

        [Fact]
        public void SignatureImageComesBackAsStoredAndInkOnWhite()
        {
            var data = new PageData();
            byte[] image = PageData.WhiteImage(5, 5, ImageFormat.Jpeg);
            // With IsImage true the stored bytes are returned as they are.
            Guid stored = data.Insert(typeof(ProviderSignature), "Signature", image, "IsImage", true);
            // Drawn at half size: 20 mm down is about 38 pixels.
            Guid inked = data.Insert(typeof(ProviderSignature), "Signature", PageData.Stroke(0, 2000, 20000, 2000), "IsImage", false);

            string contentType;
            Assert.Equal(image, data.Request("Signature", "ProviderSignatureUid=" + stored, out contentType));
            byte[] drawn = data.Request("Signature", "ProviderSignatureUid=" + inked, out contentType);

            // contentType holds the answer of the last request, the drawn signature.
            Assert.Equal("image/jpeg", contentType);
            using (var bitmap = new Bitmap(new MemoryStream(drawn)))
            {
                // The drawn signature is always 300 × 70. The stroke spans 0 to 200 mm, about 378
                // pixels at half size, which is wider than the image, so column 100 is on it.
                Assert.Equal(new Size(300, 70), bitmap.Size);
            }
            // The threshold is looser than for the attachment, allowing for JPEG smoothing of the
            // line.
            Assert.True(PageData.DarkestNear(drawn, 100, 38) < 128);
            Assert.True(PageData.DarkestNear(drawn, 100, 10) > 224);
        }

        /// <summary>
        /// "MessageNote" and "msgNote" both take the default case and store in MessageNote, so the
        /// page accepts two names for that table.
        /// </summary>
        [Theory]
        [InlineData("vc")]
        [InlineData("hc")]
        [InlineData("msg")]
        [InlineData("MessageNote")]
        [InlineData("msgNote")]
        [InlineData("xvc")]
        [InlineData("PatientNote")]
        public void InkOfAnRtfNoteComesBackAsJpeg(string type)
        {
            var data = new PageData();
            // A stroke 10 mm down (about 38 pixels) from 5 to 50 mm across, kept as hidden text.
            string rtf = @"{\rtf1 Plan {\v InkStream:" + Convert.ToBase64String(PageData.Stroke(500, 1000, 5000, 1000)) + @"\v0}}";
            Guid uid;
            // The type doubles as the table name only for "PatientNote"; every other case sets the
            // table below.
            string table = type;
            switch (type)
            {
                case "vc":
                    uid = data.Insert(typeof(VisitComment), "PlanComment", rtf);
                    table = "VisitComment";
                    break;
                case "hc":
                    uid = data.Insert(typeof(PatientHistoryComment), "PlanComment", rtf);
                    table = "PatientHistoryComment";
                    break;
                case "msg":
                    // A Message needs a message-type row to point at.
                    Guid messageType = data.Insert(typeof(ListMessageType));
                    uid = data.Insert(typeof(Message), "MessageTypeUid", messageType, "Detail", rtf);
                    table = "Message";
                    break;
                case "xvc":
                    // The inked RTF is in the second of two Note elements; the first holds plain
                    // RTF without ink.
                    string notes = "<Notes><Note ChangeDate='2024-01-01' ChangedBy='a'>{\\rtf1 old}</Note><Note ChangeDate='2024-03-01' ChangedBy='b'>" + rtf + "</Note></Notes>";
                    uid = data.Insert(typeof(VisitCommentExtension), "PlanComment", notes);
                    table = "VisitCommentExtension";
                    break;
                case "PatientNote":
                    uid = data.Insert(typeof(PatientNote), "Note", rtf);
                    break;
                default:
                    uid = data.Insert(typeof(MessageNote), "Note", rtf);
                    table = "MessageNote";
                    break;
            }
            // The page that shows the note has loaded it into the browser's context.
            data.Context.GetObjectFromTable(table, uid);

            string contentType;
            // Name=PlanComment is sent for every type, including those that store the RTF in Note
            // or Detail.
            byte[] content = data.Request("RtfInk", "Uid=" + uid + "&Type=" + type + "&Name=PlanComment", out contentType);

            Assert.Equal("image/jpeg", contentType);
            Assert.True(PageData.DarkestNear(content, 100, 37) < 128);
            Assert.True(PageData.DarkestNear(content, 100, 10) > 224);
        }

        [Fact]
        public void ProtocolCreatesOnlyPages()
        {
            var data = new PageData();
            string contentType;

            // A class outside the page handlers, even when named as .aspx, is refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => CyviRixProtocol.Request("../Prm.Client/cyviRix.Prm.Client.Data.CurrentUser.aspx", data.Context, out contentType));
            // A path that is not under Prm.Client gives null rather than an error.
            Assert.Null(CyviRixProtocol.Request("../Web/page.htm", data.Context, out contentType));
        }
    }
}
