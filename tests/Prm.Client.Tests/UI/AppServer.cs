using System;
using System.Data;
using ApplicationServerStandIn;
using cyviRix.Framework.Util;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace Prm.Client.Tests.UI
{
    /// <summary>
    /// One application-server stand-in for the test run (remoting channels are per process), with
    /// an account "demo" whose user and permission rows it holds, and the client logged in to it.
    /// Login stops at the licence check, which the stand-in refuses, so the tests set up the
    /// session behind it: authentication, user, database and permissions.
    /// </summary>
    internal static class AppServer
    {
        public static readonly Guid PersonUid = Guid.NewGuid();
        private static readonly Lazy<DataSetDataStore> store = new Lazy<DataSetDataStore>(Start);

        public static int Port
        {
            get { return StandInServer.Port; }
        }

        public static DataSetDataStore Store
        {
            get { return store.Value; }
        }

        public static DataSet Data
        {
            get { return Store.DataSet; }
        }

        private static DataSetDataStore Start()
        {
            PersonalStorageLib.BaseFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prm-ui-tests-" + Guid.NewGuid().ToString("N"));
            DataSet data = StandInServer.Data;
            lock (data)
            {
                data.Tables["ServerLogin"].Rows.Add("demo", "", "demo", "S-1-5-21-1", PersonUid, -1, false, false, false);
                data.Tables["AccessControl"].Rows.Add(PersonUid, "logon", true, 0);
                DataRow user = data.Tables["UserPRM"].NewRow();
                user["PersonUid"] = PersonUid;
                user["InternalName"] = "Demo User";
                user["Settings"] = "<Settings><Properties><Property name=\"Preload browser amount\" value=\"2\" /></Properties></Settings>";
                data.Tables["UserPRM"].Rows.Add(user);
            }
            return StandInServer.Server.Database;
        }

        /// <summary>Connects the client to the server as "demo" and opens the database.</summary>
        public static void LogIn()
        {
            Store.ToString();
            PrmApplicationContext app = PrmApplication.ApplicationContext;
            StandInServer.Connect("demo", "demo");
            PrmApplication.RuntimeContext.SetUser(PersonUid, false, Guid.Empty, Guid.Empty, Guid.Empty, "demo", false);
            string error;
            Assert(app.InitDatabase(null, out error), error);
            app.LoadAccessControl(PersonUid);
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
