/*
 * Renders a provider's stored signature as a JPEG. A signature flagged as an image is sent as
 * stored. Any other signature is treated as serialized pen ink and drawn at half scale onto a
 * fixed 300x70 white canvas. A missing record or a null Signature column returns the no-photo
 * placeholder GIF, while an empty uid or an absent or disposed object context ends the request
 * with no output.
 */
using System;
using System.IO;
using System.Drawing;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Prm.Client.UtilityLibrary;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class Signature : ICyviRixPage
    {
        public Signature()
        {
        }

        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            string providerSignatureUid = Request.QueryString["ProviderSignatureUid"];
            if (providerSignatureUid == null || providerSignatureUid == "")
            {
                return;
            }
            // A malformed uid makes the Guid constructor throw before the context is checked.
            Guid uid = new Guid(providerSignatureUid);

            if (Request.ObjectContext == null || Request.ObjectContext.IsDisposed)
            {
                return;
            }

            ProviderSignatureFactory providerSignatureFactory = new ProviderSignatureFactory(Request.ObjectContext);
            ProviderSignature obj = providerSignatureFactory.FindObject(uid);
            if (obj == null || obj.IsDBNullValue("Signature"))
            {
                Response.ContentType = "image/gif";
                string resourcePath;
                Response.BinaryWrite(WebFileReader.GetFileAsByteArray(@"..\Images\noPhoto.gif", out resourcePath));
                return;
            }
            // Image signatures skip decoding entirely, and their bytes are written under
            // image/jpeg whatever their real format.
            if (obj.IsImage == true)
            {
                Response.ContentType = "image/jpeg";
                Response.BinaryWrite(obj.Signature);
                return;
            }

            System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;

            Response.ContentType = "image/jpeg";
            imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;

            // The canvas is always 300x70 regardless of how far the ink extends, so strokes that
            // fall outside it after the 0.5 scale do not appear.
            Image img = CreateColorBitmap(Color.White);

            // CreateInk never returns null, so the overlay is always drawn. A null Signature
            // column has already been handled above.
            Microsoft.Ink.Ink writing = CreateInk(obj.Signature);
            if (writing != null)
            {
                // The replaced canvas is disposed right away, and the finally block below disposes
                // the final image once it has been written.
                Image inked = DrawInkOntoImage(img, writing.Strokes, 0.50F);
                img.Dispose();
                img = inked;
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
                    img.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns an empty Ink object for null input, and otherwise one loaded from the serialized
        /// ink bytes.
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
        /// Builds a 300x70 bitmap and paints each pixel with the given colour. This is the fixed
        /// signature canvas that Request draws on.
        /// </summary>
        private System.Drawing.Bitmap CreateColorBitmap(Color color)
        {
            Bitmap result = new Bitmap(300, 70);

            for (int icolumn = 0; icolumn < result.Width; icolumn++)
            {
                for (int irow = 0; irow < result.Height; irow++)
                {
                    result.SetPixel(icolumn, irow, color);
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the image and renders the strokes onto the copy at zoomFactor. The caller keeps
        /// ownership of the source image.
        /// </summary>
        private Image DrawInkOntoImage(Image image, Microsoft.Ink.Strokes strokes, float zoomFactor)
        {
            Image img = new Bitmap(image);
            Graphics grph = Graphics.FromImage(img);
            Microsoft.Ink.Renderer ink = new Microsoft.Ink.Renderer();
            ink.Scale(zoomFactor, zoomFactor); // We want to scale it to 50% compared to the original.

            ink.Draw(grph, strokes);
            grph.Dispose();

            return img;
        }
    }
}
