using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading.Tasks;
using ApplicationServerStandIn;
using cyviRix.Framework.Context;
using cyviRix.Framework.Data;
using Neo.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace cyviRix.Framework.Service
{
    /// <summary>
    /// Runs tasks on an application server and waits for the answer. A task is a task type, an
    /// optional method or action, and its arguments; the server is the one a
    /// <see cref="PRMServerContext"/> names, reached over TCP remoting at
    /// tcp://server:port/TaskServer. Values of the client's own types, and generic collections,
    /// cross as JSON text (enums by name), so the server needs none of the client's types; an
    /// answer given as JSON text is read back as the type the caller expects.
    /// </summary>
    public static class SyncTaskManagerClient
    {
        private static readonly object connectionLock = new object();
        private static readonly Dictionary<string, TaskServer> connections = new Dictionary<string, TaskServer>();
        private static bool channelRegistered;
        private static readonly List<RunningCall> runningCalls = new List<RunningCall>();

        /// <summary>Raised on the calling thread before each call to a server.</summary>
        public static event EventHandler BeginningCallToServer;

        /// <summary>Raised on the calling thread after each call to a server, whether it succeeded or not.</summary>
        public static event EventHandler CompletedCallToServer;

        /// <summary>Runs the task's default action.</summary>
        public static object StartSyncTask(PRMServerContext server, Type taskType, params object[] args)
        {
            return Run(server, taskType.FullName, null, args);
        }

        /// <summary>Runs the default action of the task type named <paramref name="taskTypeName"/>.</summary>
        public static object StartSyncTask(PRMServerContext server, string taskTypeName, params object[] args)
        {
            return Run(server, taskTypeName, null, args);
        }

        /// <summary>Runs the task (an action enum value may be the first argument) and returns its DataSet.</summary>
        public static PrmDataSetSerializer StartSyncTaskPDSS(PRMServerContext server, Type taskType, params object[] args)
        {
            return new PrmDataSetSerializer((DataSet)Run(server, taskType.FullName, null, args));
        }

        /// <summary>Runs one named method of the task type.</summary>
        public static T StartSyncTaskWithMethod<T>(PRMServerContext server, Type taskType, string method, params object[] args)
        {
            return (T)FromWire(Run(server, taskType.FullName, method, args), typeof(T));
        }

        /// <summary>Runs one method of an endpoint interface; the answer has the type that method returns.</summary>
        public static object StartSync(PRMServerContext server, Type taskType, string method, params object[] args)
        {
            MethodInfo member = new[] { taskType }.Concat(taskType.GetInterfaces()).SelectMany(t => t.GetMethods()).FirstOrDefault(m => m.Name == method);
            return FromWire(Run(server, taskType.FullName, method, args), member?.ReturnType);
        }

        /// <summary>Runs <see cref="StartSync"/> in the background.</summary>
        public static Task<object> StartAsync(PRMServerContext server, Type taskType, string method, params object[] args)
        {
            return Task.Run(() => StartSync(server, taskType, method, args));
        }

        /// <summary>Runs one named method of the task type named <paramref name="taskTypeName"/>.</summary>
        public static T StartSyncTaskWithMethod<T>(PRMServerContext server, string taskTypeName, string method, params object[] args)
        {
            return (T)FromWire(Run(server, taskTypeName, method, args), typeof(T));
        }

        /// <summary>
        /// The calls this client has under way, a row each: Server, Task, Method, Start Time,
        /// Duration (seconds) and Thread.
        /// </summary>
        public static DataTable GetRunningCalls()
        {
            var table = new DataTable("RunningCalls");
            table.Columns.Add("Server", typeof(string));
            table.Columns.Add("Task", typeof(string));
            table.Columns.Add("Method", typeof(string));
            table.Columns.Add("Start Time", typeof(DateTime));
            table.Columns.Add("Duration", typeof(double));
            table.Columns.Add("Thread", typeof(int));
            lock (runningCalls)
            {
                foreach (RunningCall call in runningCalls)
                {
                    table.Rows.Add(call.Server, call.Task, call.Method, call.Start, Math.Round((DateTime.Now - call.Start).TotalSeconds, 1), call.Thread);
                }
            }
            return table;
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

        private static object Run(PRMServerContext server, string taskType, string method, object[] args)
        {
            // Enum actions travel by name, so the server needs none of the client's types.
            object[] wireArgs = (args ?? new object[0]).Select(a => a is Enum ? a.ToString() : IsOwnOrCollection(a) ? JsonConvert.SerializeObject(a, new StringEnumConverter()) : a).ToArray();
            var call = new RunningCall(server.Server + ":" + server.Port, taskType, method);
            lock (runningCalls)
            {
                runningCalls.Add(call);
            }
            BeginningCallToServer?.Invoke(null, EventArgs.Empty);
            try
            {
                return Connect(server).Execute(server.SessionToken, taskType, method, wireArgs);
            }
            finally
            {
                lock (runningCalls)
                {
                    runningCalls.Remove(call);
                }
                CompletedCallToServer?.Invoke(null, EventArgs.Empty);
            }
        }

        private class RunningCall
        {
            public RunningCall(string server, string task, string method)
            {
                Server = server;
                Task = task;
                Method = method;
                Start = DateTime.Now;
                Thread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }

            public string Server { get; private set; }

            public string Task { get; private set; }

            public string Method { get; private set; }

            public DateTime Start { get; private set; }

            public int Thread { get; private set; }
        }

        private static bool IsOwnOrCollection(object value)
        {
            Type type = value?.GetType();
            return type != null && (type.Assembly == typeof(SyncTaskManagerClient).Assembly || type.IsGenericType || !type.IsSerializable);
        }

        /// <summary>The answer as <paramref name="wanted"/>: read from JSON text or an enum name, and a Task of it made here.</summary>
        private static object FromWire(object answer, Type wanted)
        {
            if (wanted == null || wanted == typeof(void))
            {
                return answer;
            }
            if (wanted.IsGenericType && wanted.GetGenericTypeDefinition() == typeof(Task<>))
            {
                Type result = wanted.GetGenericArguments()[0];
                return typeof(Task).GetMethod("FromResult").MakeGenericMethod(result).Invoke(null, new[] { FromWire(answer, result) });
            }
            if (answer is string text && !wanted.IsAssignableFrom(typeof(string)))
            {
                return wanted.IsEnum ? Enum.Parse(wanted, text) : JsonConvert.DeserializeObject(text, wanted);
            }
            return answer;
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

        /// <summary>
        /// Raised when a call of <see cref="StartSyncTaskWithMethod(PRMServerContext, string, string, IEntityObject[], object[])"/>
        /// cannot reach the server; a handler that sets Retry has the call made again.
        /// </summary>
        public static event EventHandler<RetryEventArgs> CommunicationExceptionEvent;

        /// <summary>
        /// Runs a method of the server-side type named by its assembly-qualified name
        /// <paramref name="typeName"/> with the entities (their rows; null stays null) and arguments.
        /// </summary>
        public static object StartSyncTaskWithMethod(PRMServerContext server, string typeName, string method, IEntityObject[] entities, object[] args)
        {
            object[] rows = entities.Select(e => e == null ? null : RowTable((EntityObject)e)).ToArray();
            while (true)
            {
                try
                {
                    return Run(server, AddInTaskType, method, new object[] { typeName, rows, args });
                }
                catch (Exception ex) when (ex is RemotingException || ex is System.Net.Sockets.SocketException)
                {
                    var retry = new RetryEventArgs(ex);
                    CommunicationExceptionEvent?.Invoke(null, retry);
                    if (!retry.Retry)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>The task the server runs server-side types' methods by.</summary>
        public const string AddInTaskType = AddInTasks.TaskType;

        private static DataTable RowTable(EntityObject entity)
        {
            DataTable table = entity.Row.Table.Clone();
            table.ImportRow(entity.Row);
            return table;
        }
    }
}
