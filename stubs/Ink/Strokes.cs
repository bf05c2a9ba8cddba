// Stand-in for Microsoft.Ink (Tablet PC SDK; not served by any package registry here).
// This is NOT the real library: a small working replacement written only from the calls in
// src/cyviRix/Prm/Client/Web/PageHandlers/{ImageUtility,RtfInk,Signature,AttachmentContent}.cs and
// Web/External/FNC.cs. It has its own stroke format (see Ink.Save), not Ink Serialized Format.
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Ink
{
    /// <summary>The strokes of an Ink.</summary>
    public class Strokes
    {
        private readonly List<Stroke> strokes = new List<Stroke>();

        internal Strokes()
        {
        }

        public int Count
        {
            get { return strokes.Count; }
        }

        public Stroke this[int index]
        {
            get { return strokes[index]; }
        }

        /// <summary>The ink-space rectangle covering every stroke including the pen width; Rectangle.Empty when there are none.</summary>
        public Rectangle GetBoundingBox()
        {
            Rectangle box = Rectangle.Empty;
            bool first = true;
            foreach (Stroke stroke in strokes)
            {
                foreach (Point point in stroke.GetPoints())
                {
                    var dot = new Rectangle(point.X - Stroke.PenWidth / 2, point.Y - Stroke.PenWidth / 2, Stroke.PenWidth, Stroke.PenWidth);
                    box = first ? dot : Rectangle.Union(box, dot);
                    first = false;
                }
            }
            return box;
        }

        internal void Add(Stroke stroke)
        {
            strokes.Add(stroke);
        }

        internal void Clear()
        {
            strokes.Clear();
        }
    }
}
