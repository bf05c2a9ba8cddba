/*
 * Static helpers that the page handlers share for building images from pen ink. They load
 * serialized ink, create solid-colour bitmaps, convert a stroke collection's bounds from ink space
 * to pixels, and draw strokes onto a copy of a picture. None of them keeps state between calls.
 */
using System.Drawing;
using Microsoft.Ink;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class ImageUtility
    {
        public ImageUtility()
        {
        }

        /// <summary>
        /// Always returns an Ink object, empty when no bytes are given, so callers can use its
        /// Strokes without a null check.
        /// </summary>
        public static Microsoft.Ink.Ink CreateInk(byte[] inkValue)
        {
            Microsoft.Ink.Ink result = new Microsoft.Ink.Ink();
            if (inkValue != null)
            {
                result.Load(inkValue);
            }
            return result;
        }

        /// <summary>
        /// Sets every pixel one at a time with SetPixel, so the work grows with width times height.
        /// </summary>
        public static System.Drawing.Bitmap CreateColorBitmap(Color color, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);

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
        /// Utility funciton to GetBoundingBox.
        /// </summary>
        /// <param name="image">The image whose graphics are used for the conversion.</param>
        /// <param name="strokes">The Strokes to get a bounding box for.</param>
        /// <returns>The resultant rectangle.</returns>
        public static Rectangle GetBoundingBox(Image image, Strokes strokes)
        {
            // Ink-space corners are converted to pixels through a renderer bound to the given
            // image's Graphics. The result holds the top-left pixel as its location, but the
            // bottom-right pixel's X and Y as its width and height. Used as a size, it therefore
            // spans from the pixel origin to the strokes' far corner.
            System.Drawing.Point[] pts = new System.Drawing.Point[2];

            Rectangle rectangle = strokes.GetBoundingBox();

            pts[0] = new System.Drawing.Point(rectangle.X, rectangle.Y);
            pts[1] = new System.Drawing.Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);

            using (Graphics grph = Graphics.FromImage(image))
            {
                Renderer ink = new Renderer();
                ink.InkSpaceToPixel(grph, ref pts);
            }

            return new Rectangle(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
        }

        /// <summary>
        /// Returns a new Bitmap copy with the strokes rendered at zoomFactor. The source image is
        /// neither changed nor disposed.
        /// </summary>
        public static Bitmap DrawInkOntoImage(Image image, Microsoft.Ink.Strokes strokes, float zoomFactor)
        {
            Bitmap img = new Bitmap(image);
            Graphics grph = Graphics.FromImage(img);
            Microsoft.Ink.Renderer ink = new Microsoft.Ink.Renderer();
            ink.Scale(zoomFactor, zoomFactor);

            ink.Draw(grph, strokes);
            grph.Dispose();

            return img;
        }
    }
}
