using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using ApplicationServerStandIn;
using cyviRix.Framework.Context;
using cyviRix.Framework.Data;
using Neo.Core;

namespace cyviRix.Framework.Service
{
    /// <summary>
    /// Runs tasks on an application server and waits for the answer. A task is a task type, an
    /// optional method or action, and its arguments; the server is the one a
    /// <see cref="PRMServerContext"/> names, reached over TCP remoting at
    /// tcp://server:port/TaskServer.
    /// </summary>
    public static class SyncTaskManagerClient
    {
        private static readonly object connectionLock = new object();
        private static readonly Dictionary<string, TaskServer> connections = new Dictionary<string, TaskServer>();
        private static bool channelRegistered;

        /// <summary>Runs the task's default action.</summary>
        public static object StartSyncTask(PRMServerContext server, Type taskType, params object[] args)
        {
            return Run(server, taskType, null, args);
        }

        /// <summary>Runs the task (an action enum value may be the first argument) and returns its DataSet.</summary>
        public static PrmDataSetSerializer StartSyncTaskPDSS(PRMServerContext server, Type taskType, params object[] args)
        {
            return new PrmDataSetSerializer((DataSet)Run(server, taskType, null, args));
        }

        /// <summary>Runs one named method of the task type.</summary>
        public static T StartSyncTaskWithMethod<T>(PRMServerContext server, Type taskType, string method, params object[] args)
        {
            return (T)Run(server, taskType, method, args);
        }

        /// <summary>The database of the server, published beside its tasks at tcp://server:port/DataStore.</summary>
        public static IDataStore GetDataStore(PRMServerContext server)
        {
            Connect(server);
            return (IDataStore)Activator.GetObject(typeof(IDataStore), "tcp://" + server.Server + ":" + server.Port + "/" + TaskServer.DataStoreUri);
        }

        internal static void CloseConnections()
        {
            lock (connectionLock)
            {
                connections.Clear();
            }
        }

        private static object Run(PRMServerContext server, Type taskType, string method, object[] args)
        {
            // Enum actions travel by name, so the server needs none of the client's types.
            object[] wireArgs = (args ?? new object[0]).Select(a => a is Enum ? a.ToString() : a).ToArray();
            return Connect(server).Execute(server.SessionToken, taskType.FullName, method, wireArgs);
        }

        private static TaskServer Connect(PRMServerContext server)
        {
            string url = "tcp://" + server.Server + ":" + server.Port + "/" + TaskServer.ObjectUri;
            lock (connectionLock)
            {
                if (!channelRegistered)
                {
                    IDictionary properties = new Hashtable { { "name", "prm-client" } };
                    ChannelServices.RegisterChannel(new TcpClientChannel(properties, null), false);
                    channelRegistered = true;
                }
                if (!connections.TryGetValue(url, out TaskServer connection))
                {
                    connection = (TaskServer)Activator.GetObject(typeof(TaskServer), url);
                    connections[url] = connection;
                }
                return connection;
            }
        }
    }
}
