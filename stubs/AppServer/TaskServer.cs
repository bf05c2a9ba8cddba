// Stand-in for the product's application server, another program that cannot be had here.
// It sits behind the client's own call boundary (SyncTaskManagerClient, TCP remoting at
// tcp://host:port/TaskServer) and answers each task from its own in-memory database
// (a Neo DataSetDataStore, also published at tcp://host:port/DataStore). Nothing is canned:
// every answer is computed from the request and the rows the database holds.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Neo.Core;

namespace ApplicationServerStandIn
{
    /// <summary>The task entry of the application-server stand-in.</summary>
    public class TaskServer : MarshalByRefObject
    {
        public const string ObjectUri = "TaskServer";
        public const string DataStoreUri = "DataStore";

        private readonly Dictionary<string, Func<TaskCall, object>> handlers = new Dictionary<string, Func<TaskCall, object>>();
        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();

        public TaskServer(DataSetDataStore database)
        {
            Database = database;
            LoginTasks.Register(this);
            EndpointTasks.Register(this);
            AboutTasks.Register(this);
            CheckoutFetches.Register(this);
            MedicationTasks.Register(this);
            AddInTasks.Register(this);
            PatientFetches.Register(this);
            DesktopTasks.Register(this);
            SchedulingFetches.Register(database);
        }

        public DataSetDataStore Database { get; private set; }

        /// <summary>The sign-in service this server hands its clients; started by <see cref="Listen"/>.</summary>
        public MobileService Mobile { get; private set; }

        /// <summary>Adds the handler of a task type, or of one method of it (method null: the default action).</summary>
        public void Register(string taskType, string method, Func<TaskCall, object> handler)
        {
            handlers[Key(taskType, method)] = handler;
        }

        /// <summary>Runs a task for the session that sent it.</summary>
        public object Execute(string session, string taskType, string method, object[] args)
        {
            string key = Key(taskType, method);
            if (!handlers.TryGetValue(key, out Func<TaskCall, object> handler))
            {
                throw new NotSupportedException("The application server has no task " + key + ".");
            }
            string login = null;
            if (session != null)
            {
                sessions.TryGetValue(session, out login);
            }
            return handler(new TaskCall(this, login, args ?? new object[0]));
        }

        /// <summary>Opens a session for the login and returns its token.</summary>
        internal string OpenSession(string login)
        {
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = login;
            return token;
        }

        internal void CloseSession(string login)
        {
            foreach (var pair in sessions)
            {
                if (pair.Value == login)
                {
                    sessions.TryRemove(pair.Key, out string removed);
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Publishes the server and its database on a TCP port of this machine.</summary>
        public static void Listen(TaskServer server, int port)
        {
            var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            IDictionary properties = new Hashtable { { "name", "appserver-" + port }, { "port", port }, { "bindTo", "127.0.0.1" } };
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, provider), false);
            RemotingServices.Marshal(server, ObjectUri);
            RemotingServices.Marshal(server.Database, DataStoreUri);
            server.Mobile = new MobileService(server, port + 1);
        }

        private static string Key(string taskType, string method)
        {
            return method == null ? taskType : taskType + "." + method;
        }
    }
}
