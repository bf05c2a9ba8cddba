using System.Net;
using System.Net.Sockets;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>Hands out free local ports for a browser's local page services.</summary>
    public static class PortMapper
    {
        public static int AllocatePort(object browser)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
