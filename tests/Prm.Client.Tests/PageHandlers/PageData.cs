using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using cyviRix.Prm.WebBrowser.Protocol;
using Neo.Core;

namespace Prm.Client.Tests.PageHandlers
{
    /// <summary>
    /// Rows a test inserts into a Neo store, and page-protocol requests made in a context on that
    /// store, as a browser makes them.
    /// </summary>
    internal sealed class PageData
    {
        public readonly DataSetDataStore Store = new DataSetDataStore();

        public readonly ObjectContext Context;

        public PageData()
        {
            Context = new ObjectContext(Store);
        }

        /// <summary>Inserts a row with a new key (unless the pairs set it) and the column values; gives the key.</summary>
        public Guid Insert(Type entity, params object[] columnsAndValues)
        {
            DataTable table = Store.EnsureTable(entity);
            DataRow row = table.NewRow();
            Guid uid = Guid.NewGuid();
            row[(string)table.ExtendedProperties["PrimaryKey"]] = uid;
            for (int i = 0; i < columnsAndValues.Length; i += 2)
            {
                string column = (string)columnsAndValues[i];
                object value = columnsAndValues[i + 1];
                if (!table.Columns.Contains(column))
                {
                    table.Columns.Add(column, value.GetType());
                }
                row[column] = value ?? DBNull.Value;
            }
            table.Rows.Add(row);
            table.AcceptChanges();
            return (Guid)row[(string)table.ExtendedProperties["PrimaryKey"]];
        }

        /// <summary>The content of a page of Web/PageHandlers, requested as the pages write the URL.</summary>
        public byte[] Request(string page, string query, out string contentType)
        {
            return CyviRixProtocol.Request(@"..\Prm.Client\cyviRix.Prm.Client.Web.PageHandlers." + page + ".aspx?" + query, Context, out contentType);
        }

        public static string WebFile(string path)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(PageData).Assembly.Location), "Web", path);
        }

        /// <summary>A white image in the format, w × h pixels.</summary>
        public static byte[] WhiteImage(int width, int height, ImageFormat format)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                }
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        /// <summary>Ink of one straight stroke between two ink-space points (0.01 mm).</summary>
        public static byte[] Stroke(int x1, int y1, int x2, int y2)
        {
            var ink = new Microsoft.Ink.Ink();
            ink.CreateStroke(new[] { new Point(x1, y1), new Point(x2, y2) });
            return ink.Save();
        }

        /// <summary>The darkest red value in the rows y-2 … y+2 of column x of the image.</summary>
        public static int DarkestNear(byte[] image, int x, int y)
        {
            using (var bitmap = new Bitmap(new MemoryStream(image)))
            {
                int darkest = 255;
                for (int row = Math.Max(0, y - 2); row <= Math.Min(bitmap.Height - 1, y + 2); row++)
                {
                    darkest = Math.Min(darkest, bitmap.GetPixel(x, row).R);
                }
                return darkest;
            }
        }
    }
}
