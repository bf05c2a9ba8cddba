/*
 * Starts the login page's OWIN host with the real Startup on a free loopback port and gives an
 * HttpClient aimed at it. Common and personal storage go to a new temporary folder. The static
 * base folders are set before WebApp.Start, so the host works on that storage. Get and Post add
 * the controller route and block on the answer. Xml parses a body, Restart clears the controller's
 * static cached XML, and Dispose stops the client, then the host.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Login;
using Microsoft.Owin.Hosting;

namespace Prm.Client.Tests
{
    /// <summary>
    /// The login page's web host as the program starts it (the real Startup on 127.0.0.1), with
    /// the common and personal storage in a fresh temporary folder.
    /// </summary>
    public sealed class LoginHostFixture : IDisposable
    {
        private readonly IDisposable host;

        public LoginHostFixture()
        {
            // A GUID in the folder name keeps each fixture's storage apart.
            Folder = Path.Combine(Path.GetTempPath(), "prm-tests-" + Guid.NewGuid().ToString("N"));
            CommonStorageLib.BaseFolder = Path.Combine(Folder, "common");
            PersonalStorageLib.BaseFolder = Path.Combine(Folder, "personal");
            // Static pages come from Web/LoginPage beside the test assembly.
            Startup.BaseFolder = Path.Combine(Path.GetDirectoryName(typeof(LoginHostFixture).Assembly.Location), "Web", "LoginPage");
            Root = "http://127.0.0.1:" + FreePort();
            // The trailing slash makes relative paths such as "login.html" resolve under the root.
            host = WebApp.Start<Startup>(Root + "/");
            Client = new HttpClient { BaseAddress = new Uri(Root + "/") };
        }

        public string Folder { get; private set; }

        public string Root { get; private set; }

        public HttpClient Client { get; private set; }

        /// <summary>Forgets what the controller holds in memory, as a restart of the program does.</summary>
        public void Restart()
        {
            // Setting both static documents to null stands in for a fresh start.
            DralanoClientController.DatabaseXML = null;
            DralanoClientController.DatabaseConnectionXML = null;
        }

        public HttpResponseMessage Get(string action)
        {
            return Client.GetAsync("api/DralanoClient/" + action).Result;
        }

        public HttpResponseMessage Post(string action, string xml)
        {
            // A null body is still sent, as empty application/xml content.
            var content = xml == null ? new StringContent("", Encoding.UTF8, "application/xml") : new StringContent(xml, Encoding.UTF8, "application/xml");
            return Client.PostAsync("api/DralanoClient/" + action, content).Result;
        }

        /// <summary>The answer's XML root.</summary>
        public static XmlElement Xml(HttpResponseMessage response)
        {
            var doc = new XmlDocument();
            doc.LoadXml(response.Content.ReadAsStringAsync().Result);
            return doc.DocumentElement;
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; its number is read and the listener
            // stopped, so the host can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Client.Dispose();
            host.Dispose();
        }
    }
}
