// Stand-in for the Owin extension methods UseFileServer and UseWebApi (third-party
// Microsoft.Owin.StaticFiles / Microsoft.AspNet.WebApi.Owin, not served by any
// registry here). Each call is recorded; the listener in Microsoft.Owin.Hosting.WebApp acts on it.
using System.Web.Http;
using Microsoft.Owin.StaticFiles;

namespace Owin
{
    public static class AppBuilderExtensions
    {
        public static IAppBuilder UseFileServer(this IAppBuilder app, FileServerOptions options)
        {
            ((AppBuilder)app).FileServer = options;
            return app;
        }

        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            ((AppBuilder)app).WebApi = configuration;
            return app;
        }
    }
}
