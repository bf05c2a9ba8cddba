using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Resources;

namespace cyviRix.Framework.Util
{
    /// <summary>Reads resources embedded in the program's assemblies.</summary>
    public static class ResourceLoader
    {
        /// <summary>
        /// The resource <paramref name="name"/> of the assembly named <paramref name="assemblyName"/>:
        /// a manifest resource as its read-only stream; otherwise an image of a resource set,
        /// named "&lt;set&gt;.&lt;key&gt;" (e.g. "cyviRix.Prm.Client.Images.noPhoto"), as BMP bytes in a
        /// new stream; null when the set holds no image of that key.
        /// </summary>
        public static Stream GetEmbeddedResource(string name, string assemblyName)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            Stream stream = assembly.GetManifestResourceStream(name);
            if (stream != null)
            {
                return stream;
            }
            int dot = name.LastIndexOf('.');
            Image image = new ResourceManager(name.Substring(0, dot), assembly).GetObject(name.Substring(dot + 1)) as Image;
            if (image == null)
            {
                return null;
            }
            MemoryStream bitmap = new MemoryStream();
            image.Save(bitmap, ImageFormat.Bmp);
            bitmap.Position = 0;
            return bitmap;
        }
    }
}
