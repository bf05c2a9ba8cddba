// Stand-in for Microsoft.Owin.Hosting.WebApp (third-party OWIN self-host, not served by any registry
// here). Start<T> creates T, calls its Configuration(IAppBuilder) and serves url with an HttpListener
// (see ListenerHost); disposing the result stops the listener.
using System;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        public static IDisposable Start<T>(string url)
        {
            var app = new AppBuilder();
            object startup = Activator.CreateInstance<T>();
            typeof(T).GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(startup, new object[] { app });
            // HttpListener prefixes must end with '/'; DesktopForm is given the root without one.
            return new ListenerHost(app, url.EndsWith("/") ? url : url + "/");
        }
    }
}
