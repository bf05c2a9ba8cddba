using System;
using System.IO;
using System.Linq;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>
    /// Reads the files of the program's web folder (Web, beside the program). Paths are relative to
    /// the page protocol's folder Web/Prm.Client, a sibling of the pages' folders, so "..\Images\x.gif"
    /// is Web/Images/x.gif. As on Windows, "\" and "/" both separate and letter case does not matter.
    /// </summary>
    public static class WebFileReader
    {
        private static readonly string webFolder = Path.Combine(Path.GetDirectoryName(typeof(WebFileReader).Assembly.Location), "Web");

        /// <summary>The bytes of the file; <paramref name="resourcePath"/> gets its full path.</summary>
        public static byte[] GetFileAsByteArray(string path, out string resourcePath)
        {
            resourcePath = Resolve(path);
            return File.ReadAllBytes(resourcePath);
        }

        private static string Resolve(string path)
        {
            string current = Path.Combine(webFolder, "Prm.Client");
            foreach (string part in path.Split('\\', '/'))
            {
                if (part == "..")
                {
                    current = Path.GetDirectoryName(current);
                }
                else if (part != "" && part != ".")
                {
                    string match = Directory.Exists(current)
                        ? Directory.EnumerateFileSystemEntries(current).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase))
                        : null;
                    current = match ?? Path.Combine(current, part);
                }
            }
            return current;
        }

        /// <summary>The text of the file (UTF-8).</summary>
        public static string GetFileAsString(string path)
        {
            return File.ReadAllText(Resolve(path));
        }

        /// <summary>The full path of the file.</summary>
        public static string GetFilePath(string path)
        {
            return Resolve(path);
        }
    }
}
