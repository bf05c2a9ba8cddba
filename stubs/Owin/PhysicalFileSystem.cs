// Stand-in for Microsoft.Owin.FileSystems.PhysicalFileSystem (third-party, not served by any registry
// here). The root may be written with Windows separators (Startup.BaseFolder is
// Environment.CurrentDirectory + "\\Web\\LoginPage"); where '/' is the separator, '\' is read as one,
// so the same folder is meant. An empty root is the current directory.
using System.IO;

namespace Microsoft.Owin.FileSystems
{
    public class PhysicalFileSystem
    {
        public PhysicalFileSystem(string root)
        {
            if (Path.DirectorySeparatorChar == '/')
                root = root.Replace('\\', '/');
            Root = Path.GetFullPath(root.Length == 0 ? "." : root).TrimEnd(Path.DirectorySeparatorChar);
        }

        // Full path of the root folder, without a trailing separator.
        internal string Root { get; }
    }
}
