// Stand-in for Microsoft.Owin.StaticFiles.StaticFileOptions (third-party, not served by any registry
// here). With ServeUnknownFileTypes, a file whose extension has no known content type is served as
// application/octet-stream; otherwise it is not served.
namespace Microsoft.Owin.StaticFiles
{
    public class StaticFileOptions
    {
        public bool ServeUnknownFileTypes { get; set; }
    }
}
