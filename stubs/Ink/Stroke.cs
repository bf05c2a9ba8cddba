// Stand-in for Microsoft.Ink (Tablet PC SDK; not served by any package registry here).
// This is NOT the real library: a small working replacement written only from the calls in
// src/cyviRix/Prm/Client/Web/PageHandlers/{ImageUtility,RtfInk,Signature,AttachmentContent}.cs and
// Web/External/FNC.cs. It has its own stroke format (see Ink.Save), not Ink Serialized Format.
using System.Drawing;

namespace Microsoft.Ink
{
    /// <summary>One pen stroke: a line through points in ink space, drawn PenWidth ink units wide.</summary>
    public class Stroke
    {
        /// <summary>Pen width in ink units (0.53 mm).</summary>
        internal const int PenWidth = 53;

        private readonly Point[] points;

        internal Stroke(Point[] points)
        {
            this.points = (Point[])points.Clone();
        }

        public Point[] GetPoints()
        {
            return (Point[])points.Clone();
        }
    }
}
