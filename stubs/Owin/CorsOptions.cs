// Stand-in for Microsoft.Owin.Cors.CorsOptions (third-party, not served by any registry here).
// Only AllowAll is used (src/Startup.cs): every origin, method and header is allowed.
namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        public static CorsOptions AllowAll { get; } = new CorsOptions();
    }
}
