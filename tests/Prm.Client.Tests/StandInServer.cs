using System;
using System.Data;
using ApplicationServerStandIn;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Framework.Util;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace Prm.Client.Tests
{
    /// <summary>
    /// One application-server stand-in for the whole test run, listening on 127.0.0.1 as the
    /// started stand-in does (remoting channels live as long as the process). Tests add the rows
    /// they need.
    /// </summary>
    public static class StandInServer
    {
        /// <summary>
        /// When several tests touch the server at the same time, this lock lets only one of them
        /// start it; every later caller gets the same instance.
        /// </summary>
        private static readonly object startLock = new object();
        private static TaskServer server;

        public static TaskServer Server
        {
            get
            {
                lock (startLock)
                {
                    if (server == null)
                    {
                        var store = new DataSetDataStore(new DataSet("TestDatabase"));
                        // The server is assigned before the tables are set up because the Data
                        // reads below go back through Server. The lock is reentrant on this thread
                        // and server is no longer null, so those reads return this instance
                        // instead of starting another.
                        server = new TaskServer(store);
                        store.EnsureTable(typeof(UserPRM));
                        store.EnsureTable(typeof(UserSession));
                        store.EnsureTable(typeof(ViewFindTable));
                        store.EnsureTable(typeof(UserGroupMember));
                        Data.Tables["UserPRM"].Columns.Add("SignatureTypeID", typeof(int));
                        // The about-box test expects this row back as version 12.4, sequence 1,
                        // build 1 (Tests).
                        Data.Tables["VersionInfo"].Rows.Add("12.4", 1, "1", "Tests", "Valvivex", 0, "", "", "1000");
                        port = LoginHostFixture.FreePort();
                        TaskServer.Listen(server, port);
                    }
                    return server;
                }
            }
        }

        private static int port;

        public static int Port
        {
            get { return Server == null ? 0 : port; }
        }

        public static DataSet Data
        {
            get { return Server.Database.DataSet; }
        }

        /// <summary>An account with its application user and logon permission; returns the person.</summary>
        public static Guid AddUser(string login, string password, bool logon = true, bool requireMfa = false)
        {
            Guid person = Guid.NewGuid();
            // Other test code locks this same DataSet while adding rows, so inserts from different
            // tests do not interleave.
            lock (Data)
            {
                Data.Tables["ServerLogin"].Rows.Add(login, "", password, "S-1-5-21-" + login, person, -1, false, false, requireMfa);
                DataRow user = Data.Tables["UserPRM"].NewRow();
                user["PersonUid"] = person;
                user["InternalName"] = login + " user";
                user["SignatureTypeID"] = 0;
                Data.Tables["UserPRM"].Rows.Add(user);
                // The logon argument becomes the allow value of the user's logon permission.
                Data.Tables["AccessControl"].Rows.Add(person, "logon", logon, 1);
            }
            return person;
        }

        /// <summary>A Database.xml entry pointing at the stand-in; returns its section.</summary>
        public static string AddDatabaseEntry(string name)
        {
            string section = Guid.NewGuid().ToString();
            var databases = CommonStorageLib.OpenXml("Database.xml");
            if (databases.GetRootNode() == null)
            {
                databases.Create("root");
            }
            // Each call writes a new GUID-named section, so repeated calls add entries rather than
            // overwrite one. Reading Port also starts the server if it is not running yet.
            databases.SetSetting(section, "name", name);
            databases.SetSetting(section, "applicationserver", "127.0.0.1");
            databases.SetSetting(section, "applicationserverport", Port.ToString());
            databases.SetSetting(section, "userelay", "false");
            databases.SetSetting(section, "clientid", "");
            CommonStorageLib.SaveXml("Database.xml", databases);
            return section;
        }

        /// <summary>Connects the client as a successful login leaves it, up to the licence check.</summary>
        public static void Connect(string login, string password)
        {
            var values = new NameObjectCollection();
            values.Add("application server", "127.0.0.1");
            values.Add("remoteport", Port);
            values.Add("serverDB", Data.DataSetName);
            PrmApplication.ApplicationContext.InitRuntimeContext(values);
            PrmApplication.ApplicationContext.UserCredentials = null;
            PrmApplication.ApplicationContext.Login(false, login, password, "", true, false);
            ObjectContextFactory.DataStore = Server.Database;
        }
    }
}
