// Stand-in for Microsoft.Ink (Tablet PC SDK; not served by any package registry here).
// This is NOT the real library: a small working replacement written only from the calls in
// src/cyviRix/Prm/Client/Web/PageHandlers/{ImageUtility,RtfInk,Signature,AttachmentContent}.cs and
// Web/External/FNC.cs. It has its own stroke format (see Ink.Save), not Ink Serialized Format.
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Microsoft.Ink
{
    /// <summary>
    /// A set of strokes, in ink space (1 unit = 0.01 mm, HIMETRIC).
    /// Save/Load format (little-endian): the 4 ASCII bytes "INK1", Int32 stroke count, then per
    /// stroke an Int32 point count followed by that many (Int32 x, Int32 y) pairs.
    /// </summary>
    public class Ink
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("INK1");

        public Strokes Strokes { get; } = new Strokes();

        /// <summary>Adds a stroke through the given ink-space points and returns it.</summary>
        public Stroke CreateStroke(Point[] points)
        {
            var stroke = new Stroke(points);
            Strokes.Add(stroke);
            return stroke;
        }

        /// <summary>Replaces the strokes with those in data (written by Save).</summary>
        public void Load(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                byte[] magic = reader.ReadBytes(Magic.Length);
                if (magic.Length != Magic.Length || Encoding.ASCII.GetString(magic) != "INK1")
                {
                    throw new ArgumentException("Not ink in the stand-in format (INK1).", nameof(data));
                }
                Strokes.Clear();
                int strokeCount = reader.ReadInt32();
                for (int s = 0; s < strokeCount; s++)
                {
                    var points = new Point[reader.ReadInt32()];
                    for (int p = 0; p < points.Length; p++)
                    {
                        points[p] = new Point(reader.ReadInt32(), reader.ReadInt32());
                    }
                    Strokes.Add(new Stroke(points));
                }
            }
        }

        /// <summary>The strokes in the format Load reads.</summary>
        public byte[] Save()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Magic);
                writer.Write(Strokes.Count);
                for (int s = 0; s < Strokes.Count; s++)
                {
                    Point[] points = Strokes[s].GetPoints();
                    writer.Write(points.Length);
                    foreach (Point point in points)
                    {
                        writer.Write(point.X);
                        writer.Write(point.Y);
                    }
                }
            }
            return stream.ToArray();
        }
    }
}
