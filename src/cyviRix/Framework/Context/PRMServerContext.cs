using cyviRix.Framework.Net;

namespace cyviRix.Framework.Context
{
    /// <summary>
    /// The address of an application server and the database it serves. After a successful
    /// authentication it also carries the session the server issued.
    /// </summary>
    public class PRMServerContext
    {
        public PRMServerContext(string server, int port, string databaseServer, string databaseName, bool isCached)
        {
            Server = server;
            Port = port;
            DatabaseServer = databaseServer;
            DatabaseName = databaseName;
            IsCached = isCached;
        }

        public string Server { get; private set; }

        public int Port { get; private set; }

        public string DatabaseServer { get; private set; }

        public string DatabaseName { get; private set; }

        public bool IsCached { get; private set; }

        public RelayServerSettings RelayServer { get; set; }

        /// <summary>The session the server handed out at authentication; null before it.</summary>
        public string SessionToken { get; set; }
    }
}
