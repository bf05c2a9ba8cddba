// Stand-in for the product's application server: the Connect scheduling integration
// (IConnectClientEndpoint). The integration's switch is a system setting and the appointments
// sent are rows of the ConnectAppointment table; the Connect partner itself is not rebuilt:
// what would go to it is recorded in the Outbox table.
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Switches the integration, and sends and purges appointments while it is active.</summary>
    public static class ConnectTasks
    {
        private const string Endpoint = "IConnectClientEndpoint";
        private const string Active = "ConnectActive";

        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "ConnectAppointment", ("Id", typeof(string)), ("AppointmentUid", typeof(Guid)), ("StartTime", typeof(DateTime)),
                ("PatientName", typeof(string)), ("Status", typeof(string)));
            EndpointTasks.On(server, Endpoint, "Activate", call => Switch(call, true));
            EndpointTasks.On(server, Endpoint, "Deactivate", call => Switch(call, false));
            EndpointTasks.On(server, Endpoint, "GetConnectProviderConfiguration", call => EndpointTasks.Answer(new
            {
                IsActive = EndpointTasks.IsSet(call, Active),
                AppointmentCount = EndpointTasks.Rows(call, "ConnectAppointment").Count(r => "Sent".Equals(r["Status"]))
            }));
            EndpointTasks.On(server, Endpoint, "SendAppointment", call =>
            {
                RequireActive(call);
                JObject appointment = EndpointTasks.Read(call.Args[0]);
                Guid appointmentUid = (Guid)appointment["AppointmentUid"];
                DataRow row = EndpointTasks.Find(call, "ConnectAppointment", "AppointmentUid", appointmentUid)
                    ?? EndpointTasks.Add(call, "ConnectAppointment", Guid.NewGuid().ToString("N"), appointmentUid);
                row["StartTime"] = (DateTime)appointment["StartTime"];
                row["PatientName"] = (string)appointment["PatientName"];
                row["Status"] = "Sent";
                EndpointTasks.Forward(call, "Connect", "SendAppointment");
                return row["Id"];
            });
            EndpointTasks.On(server, Endpoint, "PurgeAppointment", call =>
            {
                RequireActive(call);
                DataRow row = EndpointTasks.Find(call, "ConnectAppointment", "Id", call.Args[0]);
                if (row == null)
                {
                    return null;
                }
                row["Status"] = "Purged";
                EndpointTasks.Forward(call, "Connect", "PurgeAppointment");
                return row["Status"];
            });
            foreach (string list in new[] { "SendAppointmentTypes", "SendLocations", "SendProviders" })
            {
                EndpointTasks.On(server, Endpoint, list, call =>
                {
                    if (!EndpointTasks.IsSet(call, Active))
                    {
                        return false;
                    }
                    EndpointTasks.Forward(call, "Connect", list);
                    return true;
                });
            }
            EndpointTasks.On(server, Endpoint, "GetAppointmentStatus", call => EndpointTasks.Find(call, "ConnectAppointment", "Id", call.Args[0])?["Status"] as string);
        }

        /// <summary>Sets the switch; true when that changed it.</summary>
        private static bool Switch(TaskCall call, bool active)
        {
            bool changed = EndpointTasks.IsSet(call, Active) != active;
            EndpointTasks.SetSetting(call, Active, active);
            return changed;
        }

        private static void RequireActive(TaskCall call)
        {
            if (!EndpointTasks.IsSet(call, Active))
            {
                throw new InvalidOperationException("The Connect integration is not active.");
            }
        }
    }
}
