using System;
using System.Data;
using System.Linq;
using ApplicationServerStandIn;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace Prm.Client.Tests.Endpoints
{
    /// <summary>
    /// The application-server stand-in, listening in this process once per test run, and the client
    /// pointed at it with the dependency service that the program's start sets.
    /// </summary>
    public static class EndpointServer
    {
        private static readonly Lazy<TaskServer> server = new Lazy<TaskServer>(() => StandInServer.Server);

        public static int Port
        {
            get { return StandInServer.Port; }
        }

        public static DataSetDataStore Store
        {
            get { return server.Value.Database; }
        }

        public static DataSet Data
        {
            get { return Store.DataSet; }
        }

        /// <summary>Points the client at the server and sets the dependency service as Program.Main does.</summary>
        public static T Resolve<T>() where T : class
        {
            TaskServer unused = server.Value;
            PrmApplication.ApplicationContext.InitRuntimeContext(new NameObjectCollection { { "application server", "127.0.0.1" }, { "remoteport", Port } });
            PrmApplication.ApplicationContext.DependencyService = new PrmClientDependencyService();
            return PrmApplication.ApplicationContext.DependencyService.GetInstance<T>();
        }

        public static DataRow Add(string table, params object[] values)
        {
            lock (Data)
            {
                return Data.Tables[table].Rows.Add(values);
            }
        }

        public static void Setting(string name, string value)
        {
            lock (Data)
            {
                DataTable settings = Data.Tables["SystemSetting"];
                foreach (DataRow row in settings.Rows.Cast<DataRow>().Where(r => (string)r["Name"] == name).ToList())
                {
                    settings.Rows.Remove(row);
                }
                settings.Rows.Add(name, value);
            }
        }
    }
}
