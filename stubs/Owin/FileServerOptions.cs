// Stand-in for Microsoft.Owin.StaticFiles.FileServerOptions (third-party, not served by any registry
// here). StaticFileOptions is get-only and never null: src/Startup.cs fills it with a nested
// object initializer.
using Microsoft.Owin.FileSystems;

namespace Microsoft.Owin.StaticFiles
{
    public class FileServerOptions
    {
        public PhysicalFileSystem FileSystem { get; set; }
        public bool EnableDirectoryBrowsing { get; set; }
        public StaticFileOptions StaticFileOptions { get; } = new StaticFileOptions();
    }
}
