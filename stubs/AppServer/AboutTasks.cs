// Stand-in for the product's application server: the tasks the client's About box asks for.
// Each answer is measured in this process or read from the stand-in's database at the time of
// the call: its uptime, memory, threads and loaded assemblies, the tasks it is running, and the
// version and setting rows it holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ApplicationServerStandIn
{
    /// <summary>System information, statistics, running tasks and versions for the About box.</summary>
    public static class AboutTasks
    {
        private const string Versions = "cyviRix.Framework.Interfaces.VersionInformation";
        private const string TaskManager = "cyviRix.Framework.Service.TaskManager";

        private static readonly List<Running> running = new List<Running>();

        public static void Register(TaskServer server)
        {
            Add(server, "Framework.Activation.ChannelLib", "SpeedCheck", call => DateTime.UtcNow);
            Add(server, "cyviRix.FrameworkBO.Util.SystemInfo", null, SystemInfo);
            Add(server, TaskManager, "GetRunningTasks", call => RunningTasks());
            Add(server, TaskManager, "GetAppServerStatistics", call => new object[] { Threads(), Properties(call) });
            Add(server, "cyviRix.PRMAppServer.RunningJobs", null, RunningJobs);
            Add(server, Versions, "GetFDBIssueDateInfo", call => (Setting(call.Data, "FDBIssueDate") is string date ? "FDB issue date: " + date : "No FDB drug database is loaded.") + Environment.NewLine);
            Add(server, Versions, "GetDBUpdatesInformation", DatabaseUpdates);
            Add(server, Versions, "GetServerLoadedAssembliesWithPath", call => LoadedAssemblies((bool)call.Args[0]));
            Add(server, "cyviRix.FrameworkBO.Util.MobileUtils.MobileUtil", "GetClientIdFromPrm", call => Setting(call.Data, "ClientId"));
        }

        /// <summary>Registers a handler that is listed among the running tasks while it runs.</summary>
        private static void Add(TaskServer server, string taskType, string method, Func<TaskCall, object> handler)
        {
            server.Register(taskType, method, call =>
            {
                var task = new Running(taskType, method, call.Login);
                lock (running)
                {
                    running.Add(task);
                }
                try
                {
                    return handler(call);
                }
                finally
                {
                    lock (running)
                    {
                        running.Remove(task);
                    }
                }
            });
        }

        /// <summary>args: the action's name.</summary>
        private static object SystemInfo(TaskCall call)
        {
            Process process = Process.GetCurrentProcess();
            switch ((string)call.Args[0])
            {
                case "Uptime":
                    TimeSpan uptime = DateTime.Now - process.StartTime;
                    return string.Format("Server uptime: {0}d {1:hh\\:mm\\:ss} (started {2})", uptime.Days, uptime, process.StartTime);
                case "MemoryStats":
                    return string.Format("Server memory: working set {0:N0} KB, managed {1:N0} KB, collections {2}/{3}/{4}",
                        process.WorkingSet64 / 1024, GC.GetTotalMemory(false) / 1024, GC.CollectionCount(0), GC.CollectionCount(1), GC.CollectionCount(2));
                case "SystemEnvironment":
                    return string.Format("Server machine {0}, {1}, {2} processors, CLR {3}", Environment.MachineName, Environment.OSVersion, Environment.ProcessorCount, Environment.Version);
                case "DatabaseCPU":
                    lock (call.Data)
                    {
                        var text = new StringBuilder("Database " + call.Data.DataSetName + " (in memory): " + call.Data.Tables.Count + " tables, "
                            + call.Data.Tables.Cast<DataTable>().Sum(t => t.Rows.Count) + " rows, server CPU time " + process.TotalProcessorTime);
                        foreach (DataTable table in call.Data.Tables.Cast<DataTable>().OrderBy(t => t.TableName))
                        {
                            text.AppendLine().Append("  " + table.TableName + ": " + table.Rows.Count + " rows");
                        }
                        return text.ToString();
                    }
                default:
                    throw new ArgumentException("Unknown system information action " + call.Args[0] + ".");
            }
        }

        private static DataTable RunningTasks()
        {
            var table = new DataTable("RunningTasks");
            table.Columns.Add("Task", typeof(string));
            table.Columns.Add("Method", typeof(string));
            table.Columns.Add("Login", typeof(string));
            table.Columns.Add("Start Time", typeof(DateTime));
            table.Columns.Add("Duration", typeof(double));
            table.Columns.Add("Thread", typeof(int));
            lock (running)
            {
                foreach (Running task in running)
                {
                    table.Rows.Add(task.TaskType, task.Method, task.Login, task.Start, Math.Round((DateTime.Now - task.Start).TotalSeconds, 1), task.Thread);
                }
            }
            return table;
        }

        /// <summary>The jobs under way on this server: its running tasks, with the database and workstation they run for.</summary>
        private static object RunningJobs(TaskCall call)
        {
            var table = new DataTable("RunningJobs");
            foreach (string column in new[] { "DB Server", "Database", "Type", "Start Time", "Duration", "Workstation" })
            {
                table.Columns.Add(column, typeof(string));
            }
            lock (running)
            {
                foreach (Running task in running)
                {
                    table.Rows.Add(Environment.MachineName, call.Data.DataSetName, task.TaskType + (task.Method == null ? "" : "." + task.Method),
                        task.Start.ToString("G"), Math.Round((DateTime.Now - task.Start).TotalSeconds, 1).ToString() + " s", task.Login);
                }
            }
            return table;
        }

        /// <summary>The server threads that are running tasks now, a row each.</summary>
        private static DataTable Threads()
        {
            var table = new DataTable("Threads");
            table.Columns.Add("Thread", typeof(int));
            table.Columns.Add("Task", typeof(string));
            table.Columns.Add("Start Time", typeof(DateTime));
            lock (running)
            {
                foreach (Running task in running)
                {
                    table.Rows.Add(task.Thread, task.TaskType + (task.Method == null ? "" : "." + task.Method), task.Start);
                }
            }
            return table;
        }

        private static Hashtable Properties(TaskCall call)
        {
            Process process = Process.GetCurrentProcess();
            var properties = new Hashtable
            {
                { "Machine", Environment.MachineName },
                { "Process", process.ProcessName + " (" + process.Id + ")" },
                { "Started", process.StartTime.ToString("G") },
                { "Version", LoginTasks.ServerVersion },
                { "Working set (KB)", (process.WorkingSet64 / 1024).ToString("N0") },
                { "Threads", process.Threads.Count.ToString() },
                { "Thread pool workers busy", BusyWorkers() },
                { "Mobile service", call.Server.Mobile == null ? "not started" : call.Server.Mobile.Url }
            };
            lock (call.Data)
            {
                properties.Add("Database tables", call.Data.Tables.Count.ToString());
                properties.Add("Database rows", call.Data.Tables.Cast<DataTable>().Sum(t => t.Rows.Count).ToString());
            }
            return properties;
        }

        private static string BusyWorkers()
        {
            int workers, ports, maxWorkers, maxPorts;
            System.Threading.ThreadPool.GetAvailableThreads(out workers, out ports);
            System.Threading.ThreadPool.GetMaxThreads(out maxWorkers, out maxPorts);
            return (maxWorkers - workers) + " of " + maxWorkers;
        }

        private static object DatabaseUpdates(TaskCall call)
        {
            var text = new StringBuilder();
            foreach (DataRow row in call.Data.Tables["VersionInfo"].Rows)
            {
                text.AppendLine(string.Format("Version {0}, sequence {1}, build {2} ({3})", row["PRMVersion"], row["PRMSeq"], row["PRMBuild"], row["ReleaseName"]));
            }
            return text.ToString();
        }

        private static string LoadedAssemblies(bool includeFramework)
        {
            var text = new StringBuilder();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && (includeFramework || !a.GlobalAssemblyCache)).OrderBy(a => a.GetName().Name))
            {
                text.AppendLine(assembly.GetName().Name + " " + assembly.GetName().Version + " " + assembly.Location);
            }
            return text.ToString();
        }

        private static string Setting(DataSet data, string name)
        {
            return data.Tables["SystemSetting"].Rows.Cast<DataRow>().Where(r => (string)r["Name"] == name).Select(r => (string)r["Value"]).FirstOrDefault();
        }

        private class Running
        {
            public Running(string taskType, string method, string login)
            {
                TaskType = taskType;
                Method = method;
                Login = login;
                Start = DateTime.Now;
                Thread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }

            public string TaskType { get; private set; }

            public string Method { get; private set; }

            public string Login { get; private set; }

            public DateTime Start { get; private set; }

            public int Thread { get; private set; }
        }
    }
}
