// Stand-in for the product's application server: its start. It loads its database from a
// DataSet XML file (with schema) and listens on 127.0.0.1 until the process is stopped.
using System;
using System.Data;
using System.Threading;
using Neo.Core;

namespace ApplicationServerStandIn
{
    public static class Program
    {
        /// <summary>args: port, database file.</summary>
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            var data = new DataSet();
            data.ReadXml(args[1], XmlReadMode.ReadSchema);
            TaskServer.Listen(new TaskServer(new DataSetDataStore(data)), port);
            Console.WriteLine("Application server stand-in listening on 127.0.0.1:" + port + "; stop it with Ctrl+C.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
