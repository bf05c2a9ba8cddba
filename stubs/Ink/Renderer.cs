// Stand-in for Microsoft.Ink (Tablet PC SDK; not served by any package registry here).
// This is NOT the real library: a small working replacement written only from the calls in
// src/cyviRix/Prm/Client/Web/PageHandlers/{ImageUtility,RtfInk,Signature,AttachmentContent}.cs and
// Web/External/FNC.cs. It has its own stroke format (see Ink.Save), not Ink Serialized Format.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.Ink
{
    /// <summary>
    /// Draws strokes with GDI+. Ink space (HIMETRIC, 0.01 mm) maps to pixels as
    /// pixel = ink * scale * dpi / 2540, with the Graphics' DpiX / DpiY, after the Scale factors.
    /// </summary>
    public class Renderer
    {
        private const float InkUnitsPerInch = 2540F;
        private float scaleX = 1F;
        private float scaleY = 1F;

        /// <summary>Multiplies the view scale (e.g. 0.5 draws at half size).</summary>
        public void Scale(float scaleX, float scaleY)
        {
            this.scaleX *= scaleX;
            this.scaleY *= scaleY;
        }

        /// <summary>Converts ink-space points to pixels of graphics, in place.</summary>
        public void InkSpaceToPixel(Graphics graphics, ref Point[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                PointF pixel = ToPixel(graphics, points[i]);
                points[i] = new Point((int)Math.Round(pixel.X), (int)Math.Round(pixel.Y));
            }
        }

        /// <summary>Draws each stroke as black round-capped lines (a dot for a single point).</summary>
        public void Draw(Graphics graphics, Strokes strokes)
        {
            float width = Math.Max(1F, Stroke.PenWidth * scaleX * graphics.DpiX / InkUnitsPerInch);
            using (var pen = new Pen(Color.Black, width))
            using (var brush = new SolidBrush(Color.Black))
            {
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                pen.LineJoin = LineJoin.Round;
                for (int s = 0; s < strokes.Count; s++)
                {
                    Point[] inkPoints = strokes[s].GetPoints();
                    var points = new PointF[inkPoints.Length];
                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = ToPixel(graphics, inkPoints[i]);
                    }
                    if (points.Length == 1)
                    {
                        graphics.FillEllipse(brush, points[0].X - width / 2, points[0].Y - width / 2, width, width);
                    }
                    else if (points.Length > 1)
                    {
                        graphics.DrawLines(pen, points);
                    }
                }
            }
        }

        private PointF ToPixel(Graphics graphics, Point ink)
        {
            return new PointF(ink.X * scaleX * graphics.DpiX / InkUnitsPerInch,
                              ink.Y * scaleY * graphics.DpiY / InkUnitsPerInch);
        }
    }
}
