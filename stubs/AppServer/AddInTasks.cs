// Stand-in for the product's application server: the add-in task. A note or appointment slider
// asks the server to run an add-in (a server-side type named by its assembly-qualified name) with
// the rows of the appointment and visit: the stand-in loads that type, creates it and calls the
// method with the rows and the arguments; the add-in's answer (its HTML) goes back as it is.
using System;
using System.Data;
using System.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Runs server-side add-ins.</summary>
    public static class AddInTasks
    {
        public const string TaskType = "cyviRix.Framework.Service.AddIn";

        public static void Register(TaskServer server)
        {
            // args: assembly-qualified type name, the entities' rows (one-row tables or null), the arguments.
            server.Register(TaskType, "GetHtml", call =>
            {
                Type type = Type.GetType((string)call.Args[0], true);
                object[] values = ((object[])call.Args[1]).Select(t => t == null ? null : (object)((DataTable)t).Rows[0])
                    .Concat((object[])call.Args[2] ?? new object[0]).ToArray();
                return type.GetMethod("GetHtml").Invoke(Activator.CreateInstance(type), values);
            });
        }
    }
}
