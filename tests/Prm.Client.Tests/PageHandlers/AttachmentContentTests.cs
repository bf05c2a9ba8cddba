/*
 * Tests that the AttachmentContent page returns what an attachment's stored rows describe. Each
 * test inserts an Attachment row with the type, size and optional path, plus a RawAttachment row
 * keyed by its uid with the bytes and ink. It then requests the page and checks the bytes and
 * content type: ink drawn onto images, documents passed through raw, linked files read from disk,
 * and stock pictures for missing cases.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using cyviRix.Prm.BusinessObject;
using Xunit;

namespace Prm.Client.Tests.PageHandlers
{
    public class AttachmentContentTests
    {
        [Fact]
        public void ImageComesBackWithItsInkDrawnOn()
        {
            var data = new PageData();
            byte[] image = PageData.WhiteImage(200, 80, ImageFormat.Png);
            // The stored type is "gif" while the bytes are PNG, and the expected "image/gif" shows
            // that the content type follows the row, not the image's real format.
            Guid uid = data.Insert(typeof(Attachment), "AttachmentContentType", "gif", "AttachmentContentSize", image.Length);
            // A stroke 10 mm down (about 38 pixels at 96 dpi) from 0 to 50 mm across.
            data.Insert(typeof(RawAttachment), "AttachmentUid", uid, "AttachmentContent", image, "InkImage", PageData.Stroke(0, 1000, 5000, 1000));

            string contentType;
            byte[] content = data.Request("AttachmentContent", "AttachmentUid=" + uid, out contentType);

            Assert.Equal("image/gif", contentType);
            // The stroke runs from 0 to 50 mm, about 0 to 189 pixels, so column 100 crosses it
            // near row 38; row 10 is far from the ink and must stay white.
            Assert.True(PageData.DarkestNear(content, 100, 38) < 64);
            Assert.True(PageData.DarkestNear(content, 100, 10) > 224);
        }

        /// <summary>
        /// Only some extensions get a specific MIME type; ".htm" and the empty type both fall back
        /// to application/octet-stream.
        /// </summary>
        [Theory]
        [InlineData(".pdf", "application/pdf")]
        [InlineData(".doc", "application/msword")]
        [InlineData(".htm", "application/octet-stream")]
        [InlineData("", "application/octet-stream")]
        public void DocumentComesBackRaw(string type, string expectedContentType)
        {
            var data = new PageData();
            byte[] document = { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF };
            Guid uid = data.Insert(typeof(Attachment), "AttachmentContentType", type, "AttachmentContentSize", document.Length);
            data.Insert(typeof(RawAttachment), "AttachmentUid", uid, "AttachmentContent", document);

            string contentType;
            // The document's bytes must come back unchanged whatever its type.
            Assert.Equal(document, data.Request("AttachmentContent", "AttachmentUid=" + uid, out contentType));
            Assert.Equal(expectedContentType, contentType);
        }

        [Fact]
        public void LinkedFileIsReadFromDiskFoundByGroupAndFileName()
        {
            var data = new PageData();
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4 });
            Guid group = Guid.NewGuid();
            // The size is 0 and the RawAttachment row has no content, so the bytes can only come
            // from FilePath; the request names the group and file name instead of the uid.
            Guid uid = data.Insert(typeof(Attachment), "AttachmentGroupUid", group, "FileName", "scan.pdf",
                "AttachmentContentType", ".pdf", "AttachmentContentSize", 0, "FilePath", path);
            data.Insert(typeof(RawAttachment), "AttachmentUid", uid);

            string contentType;
            byte[] content = data.Request("AttachmentContent", "AttachmentGroupUid=" + group + "&FileName=scan.pdf", out contentType);

            Assert.Equal(new byte[] { 1, 2, 3, 4 }, content);
            File.Delete(path);
        }

        /// <summary>
        /// Three fallbacks: an unknown uid gets the no-photo GIF, a link to a file that does not
        /// exist gets the missing-link picture, and the literal uid "DAW" gets its own bitmap.
        /// </summary>
        [Fact]
        public void MissingPhotoMissingLinkAndDawHaveTheirPictures()
        {
            var data = new PageData();
            Guid linked = data.Insert(typeof(Attachment), "AttachmentContentType", ".pdf", "AttachmentContentSize", 0,
                "FilePath", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            data.Insert(typeof(RawAttachment), "AttachmentUid", linked);

            string contentType;
            Assert.Equal(File.ReadAllBytes(PageData.WebFile("Images/noPhoto.gif")), data.Request("AttachmentContent", "AttachmentUid=" + Guid.NewGuid(), out contentType));
            Assert.Equal("image/gif", contentType);
            Assert.Equal(File.ReadAllBytes(PageData.WebFile("Images/missingLinkAttachment.GIF")), data.Request("AttachmentContent", "AttachmentUid=" + linked, out contentType));
            Assert.Equal(File.ReadAllBytes(PageData.WebFile("Images/daw_box.bmp")), data.Request("AttachmentContent", "AttachmentUid=DAW", out contentType));
        }
    }
}
