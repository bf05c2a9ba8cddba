// Stand-in for the product's application server: what the handlers of the client endpoints
// (cyviRix.FrameworkBO.Interfaces.ClientEndpoints.*) share. A task is keyed on the endpoint
// interface and the method name. Values of the client's own types arrive as JSON text and are
// answered as JSON text; enums travel by name. Requests that the real server forwards to an
// outside network (SendGrid, InteliChart, Emedix, the Connect partner) are recorded in the
// Outbox table: those networks are not rebuilt.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Registration, wire forms, settings, rows and the outbox of the endpoint handlers.</summary>
    public static class EndpointTasks
    {
        public const string Namespace = "cyviRix.FrameworkBO.Interfaces.ClientEndpoints.";

        public static void Register(TaskServer server)
        {
            Ensure(server, "Outbox", ("Network", typeof(string)), ("Task", typeof(string)), ("Request", typeof(string)), ("Login", typeof(string)), ("Date", typeof(DateTime)));
            BatchProcessTasks.Register(server);
            ConnectTasks.Register(server);
            ChartPrintTasks.Register(server);
            EmailTasks.Register(server);
            FinancialsTasks.Register(server);
            PortalTasks.Register(server);
            NotificationTasks.Register(server);
            SmsTasks.Register(server);
            EmedixTasks.Register(server);
        }

        /// <summary>Adds the handler of one method of an endpoint interface; handlers run one at a time over the database.</summary>
        public static void On(TaskServer server, string endpoint, string method, Func<TaskCall, object> handler)
        {
            server.Register(Namespace + endpoint, method, call =>
            {
                lock (call.Data)
                {
                    return handler(call);
                }
            });
        }

        public static void Ensure(TaskServer server, string table, params (string Name, Type Type)[] columns)
        {
            LoginTasks.Ensure(server.Database.DataSet, table, columns);
        }

        /// <summary>A value the client sent as JSON text (null stays null).</summary>
        public static JObject Read(object argument)
        {
            return argument == null ? null : JObject.Parse((string)argument);
        }

        /// <summary>An answer as the client reads it back: JSON text.</summary>
        public static string Answer(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>The rows of a table, without deleted ones.</summary>
        public static IEnumerable<DataRow> Rows(TaskCall call, string table)
        {
            return call.Data.Tables[table].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
        }

        /// <summary>The first row of a table whose column holds the value, or null.</summary>
        public static DataRow Find(TaskCall call, string table, string column, object value)
        {
            return Rows(call, table).FirstOrDefault(r => r[column].Equals(value));
        }

        public static DataRow Add(TaskCall call, string table, params object[] values)
        {
            return call.Data.Tables[table].Rows.Add(values);
        }

        public static string Setting(TaskCall call, string name)
        {
            return Find(call, "SystemSetting", "Name", name)?["Value"] as string;
        }

        public static bool IsSet(TaskCall call, string name)
        {
            return Setting(call, name) == "true";
        }

        public static void SetSetting(TaskCall call, string name, object value)
        {
            DataRow row = Find(call, "SystemSetting", "Name", name) ?? Add(call, "SystemSetting", name, null);
            row["Value"] = value is bool flag ? (flag ? "true" : "false") : Convert.ToString(value);
        }

        /// <summary>Records the call as a request to an outside network.</summary>
        public static void Forward(TaskCall call, string network, string task)
        {
            Add(call, "Outbox", network, task, JsonConvert.SerializeObject(call.Args), call.Login, DateTime.Now);
        }
    }
}
