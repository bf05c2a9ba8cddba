/*
 * Tests the EmbeddedResource page and the browser, where the pages need the program's windows. It
 * checks a web file, an assembly resource, an entry of a resource set and an image from the main
 * window's toolbar. It also shows an XML edu form through the stylesheet that its processing
 * instruction names. These tests run in the "WinForms" collection because they create forms, and
 * the toolbar case depends on setting and clearing the application's main form in order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Desktop;
using Xunit;

namespace Prm.Client.Tests.PageHandlers
{
    /// <summary>Pages that need the program's windows: the main window's toolbar images, a browser's requests.</summary>
    [Collection("WinForms")]
    public class BrowserPageTests
    {
        [Fact]
        public void EmbeddedResourceServesWebFileToolbarImageAndAssemblyResource()
        {
            var data = new PageData();
            string contentType;
            // The name has a leading "../" and different letter case, yet it must resolve to
            // Web/Images/noPhoto.gif.
            byte[] gif = data.Request("EmbeddedResource", "FileName=../images/NOPHOTO.gif", out contentType);
            Assert.Equal(File.ReadAllBytes(PageData.WebFile("Images/noPhoto.gif")), gif);
            Assert.Equal("image/gif", contentType);

            // ResourceName and AssemblyName select a resource of this test assembly; a red pixel
            // at (1, 1) shows that the real image was decoded.
            byte[] png = data.Request("EmbeddedResource", "ResourceName=Prm.Client.Tests.PageHandlers.pixel.png&AssemblyName=Prm.Client.Tests", out contentType);
            Assert.Equal("image/png", contentType);
            using (var image = new Bitmap(new MemoryStream(png)))
            {
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(1, 1).ToArgb());
            }

            using (var desktop = new DesktopForm("http://127.0.0.1:1"))
            {
                // ToolbarIndex is served from the main form's toolbar image list, so the form must
                // be the main form before the request. It is cleared straight after, so the
                // disposed form is not left as main form for later tests.
                PrmApplication.ApplicationContext.SetMainForm(desktop);
                byte[] icon = data.Request("EmbeddedResource", "ToolbarIndex=2", out contentType);
                PrmApplication.ApplicationContext.SetMainForm(null);

                Assert.Equal("image/png", contentType);
                using (var image = new Bitmap(new MemoryStream(icon)))
                {
                    Assert.Equal(ImageFormat.Png, image.RawFormat);
                    // The icon keeps the image list's size and is encoded as PNG.
                    Assert.Equal(desktop.MenuToolbarImageList.ImageSize, image.Size);
                }
            }
        }

        [Fact]
        public void EmbeddedResourceReadsAnImageOfAResourceSet()
        {
            string contentType;
            // The last part of the name, "pixel", names an entry of the PageImages resource set;
            // such an entry comes back as a bitmap.
            byte[] bmp = new PageData().Request("EmbeddedResource", "ResourceName=Prm.Client.Tests.PageHandlers.PageImages.pixel&AssemblyName=Prm.Client.Tests", out contentType);

            Assert.Equal("image/bmp", contentType);
            using (var image = new Bitmap(new MemoryStream(bmp)))
            {
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(1, 1).ToArgb());
            }
        }

        [Fact]
        public void BrowserShowsAnXmlEduFormThroughItsStylesheet()
        {
            var data = new PageData();
            Guid group = Guid.NewGuid();
            // The processing instruction names edu.xsl; that file is stored as another attachment
            // in the same group, so it must be found by group and file name.
            string xml = "<?xml-stylesheet type='text/xsl' href='edu.xsl'?><EduForm><Title>Healthy sleep</Title></EduForm>";
            string xsl = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='html'/>"
                + "<xsl:template match='/'><h1><xsl:value-of select='EduForm/Title'/></h1></xsl:template></xsl:stylesheet>";
            Guid form = data.Insert(typeof(Attachment), "AttachmentGroupUid", group, "FileName", "edu.xml", "AttachmentContentType", ".xml");
            data.Insert(typeof(RawAttachment), "AttachmentUid", form, "AttachmentContent", Encoding.UTF8.GetBytes(xml));
            Guid sheet = data.Insert(typeof(Attachment), "AttachmentGroupUid", group, "FileName", "edu.xsl", "AttachmentContentType", ".xsl");
            data.Insert(typeof(RawAttachment), "AttachmentUid", sheet, "AttachmentContent", Encoding.UTF8.GetBytes(xsl));
            Guid eduForm = data.Insert(typeof(ListEduForm), "AttachmentUid", form);
            // The browser's pages make their own contexts; pointing the factory at this store lets
            // them see the rows above.
            ObjectContextFactory.DataStore = data.Store;

            using (var browserForm = new PrmFormBrowser())
            {
                browserForm.WebBrowser.axWebBrowser.Navigate(@"..\Prm.Client\cyviRix.Prm.Client.Web.PageHandlers.EduForm.aspx?EduFormUid=" + eduForm);

                // The XSL output method is html, so the result is HTML in UTF-8 holding only the
                // h1 built from Title.
                Assert.Equal("text/html; charset=utf-8", browserForm.WebBrowser.axWebBrowser.DocumentType);
                Assert.Equal("<h1>Healthy sleep</h1>", browserForm.WebBrowser.axWebBrowser.DocumentText.Trim());
            }
        }
    }
}
