// Part of the stand-in for OWIN (third-party, not served by any registry here): the IAppBuilder that
// WebApp.Start hands to Startup.Configuration. It only records what the Use* calls asked for.
using System.Web.Http;
using Microsoft.Owin.StaticFiles;

namespace Owin
{
    internal sealed class AppBuilder : IAppBuilder
    {
        internal FileServerOptions FileServer;
        internal HttpConfiguration WebApi;
    }
}
