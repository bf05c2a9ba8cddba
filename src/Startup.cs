using System;
using System.IO;
using System.Net.Http.Formatting;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Owin;
using Microsoft.Owin.Hosting;
using System.Web.Http;


public class Startup
{
    // This code configures Web API.
    public static string BaseFolder = Environment.CurrentDirectory + "\\Web\\LoginPage";

    public void Configuration(IAppBuilder app)
    {
        #region Static File Settings

        // Set the default static file location:
        var fileSystem = new PhysicalFileSystem(BaseFolder ?? "");

        // Create file options, allowing unknown file types to be served:
        var options = new FileServerOptions
        {
            FileSystem = fileSystem,
            EnableDirectoryBrowsing = true,
            StaticFileOptions = { ServeUnknownFileTypes = true }
        };

        // Serve our static files!
        app.UseFileServer(options);

        #endregion

        #region Web Api Settings

        // Configure Web API for self-host. 
        var config = new HttpConfiguration();

        var xmlFormatter = new XmlMediaTypeFormatter();
        // Uses XmlSerializer instead of DataContractSerializer for XML bodies and results.
        xmlFormatter.UseXmlSerializer = true;

        config.Formatters.Add(xmlFormatter);
        // With JSON removed, every response is XML whatever the Accept header asks for.
        config.Formatters.Remove(config.Formatters.JsonFormatter);


        // Actions are chosen by method name, e.g. api/DralanoClient/GetSavedLogin.
        config.Routes.MapHttpRoute(
            name: "DefaultApi",
            routeTemplate: "api/{controller}/{action}/{id}",
            defaults: new { id = RouteParameter.Optional }
        );

        config.MapHttpAttributeRoutes();


        app.UseWebApi(config);

        #endregion

    }
}
