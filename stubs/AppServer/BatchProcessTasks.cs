// Stand-in for the product's application server: batch process control
// (IBatchProcessClientEndpoint). A batch process is a row of the BatchProcess table; the batch
// work itself is not rebuilt: generating the summary starts the process on this server,
// generating the detail completes it.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Starts, completes, cancels, resets and deletes batch processes, and reports their state.</summary>
    public static class BatchProcessTasks
    {
        private const string Endpoint = "IBatchProcessClientEndpoint";

        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "BatchProcess", ("BatchProcessUid", typeof(Guid)), ("BatchProcessTypeUid", typeof(Guid)), ("Status", typeof(string)),
                ("Percent", typeof(int)), ("ApplicationServer", typeof(string)));
            EndpointTasks.On(server, Endpoint, "GenerateSummary", call => Set(Idle(call), "Running", 0, Environment.MachineName));
            EndpointTasks.On(server, Endpoint, "GenerateDetail", call =>
            {
                DataRow process = Process(call);
                if (!"Running".Equals(process["Status"]))
                {
                    throw new InvalidOperationException("The summary of batch process " + call.Args[0] + " has not been generated.");
                }
                return Set(process, "Completed", 100, process["ApplicationServer"]);
            });
            EndpointTasks.On(server, Endpoint, "CanCreateNew", call => CanCreateNew(call, (Guid)call.Args[0]));
            EndpointTasks.On(server, Endpoint, "GetGenerateDetailPercent", call =>
            {
                DataRow process = Process(call);
                return EndpointTasks.Answer(new { RunningStatus = process["Status"], Percent = process["Percent"] });
            });
            EndpointTasks.On(server, Endpoint, "Cancel", call =>
            {
                DataRow process = Process(call);
                return Set(process, "Cancelled", process["Percent"], DBNull.Value);
            });
            EndpointTasks.On(server, Endpoint, "GetRunningStatus", call => Process(call)["Status"]);
            EndpointTasks.On(server, Endpoint, "GetRunningApplicationServer", call => Process(call)["ApplicationServer"] as string);
            EndpointTasks.On(server, Endpoint, "DeleteBatchProcess", call =>
            {
                call.Data.Tables["BatchProcess"].Rows.Remove(Idle(call));
                return null;
            });
            EndpointTasks.On(server, Endpoint, "ResetBatchProcess", call => Set(Process(call), "NotStarted", 0, DBNull.Value));
            EndpointTasks.On(server, Endpoint, "PreviewGenerateSummary", call => EndpointTasks.Answer(new
            {
                CanCreateNew = CanCreateNew(call, (Guid)call.Args[0]),
                ParameterCount = XElement.Parse((string)call.Args[1]).Elements().Count()
            }));
        }

        /// <summary>A new batch process of a type may be made while none of that type runs.</summary>
        private static bool CanCreateNew(TaskCall call, Guid typeUid)
        {
            return !EndpointTasks.Rows(call, "BatchProcess").Any(r => r["BatchProcessTypeUid"].Equals(typeUid) && "Running".Equals(r["Status"]));
        }

        private static DataRow Process(TaskCall call)
        {
            DataRow process = EndpointTasks.Find(call, "BatchProcess", "BatchProcessUid", call.Args[0]);
            if (process == null)
            {
                throw new ArgumentException("There is no batch process " + call.Args[0] + ".");
            }
            return process;
        }

        /// <summary>The batch process of the call, refused while it runs.</summary>
        private static DataRow Idle(TaskCall call)
        {
            DataRow process = Process(call);
            if ("Running".Equals(process["Status"]))
            {
                throw new InvalidOperationException("Batch process " + call.Args[0] + " is running on " + process["ApplicationServer"] + ".");
            }
            return process;
        }

        private static object Set(DataRow process, string status, object percent, object applicationServer)
        {
            process["Status"] = status;
            process["Percent"] = percent;
            process["ApplicationServer"] = applicationServer;
            return null;
        }
    }
}
