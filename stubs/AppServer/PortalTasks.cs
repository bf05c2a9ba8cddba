// Stand-in for the product's application server: the patient portal (InteliChart) endpoints
// (IIcAuthenticationClientEndpoint, IIcPortalMessageClientEndpoint, IIcDeleteMessageClientEndpoint,
// IIcClientServicesEndpoint, IIcClientMessageLoggerEndpoint). Portal accounts are rows of
// PortalAccount and messages sent rows of PortalMessage. InteliChart itself is not rebuilt: each
// exchange with it is recorded in the Outbox table and logged in IcMessageLog, which the log
// queries read.
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Portal account checks, portal messages, and the log of the exchanges with the portal.</summary>
    public static class PortalTasks
    {
        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "PortalAccount", ("PersonUid", typeof(Guid)), ("Active", typeof(bool)));
            EndpointTasks.Ensure(server, "PortalMessage", ("MessageUid", typeof(Guid)), ("PatientUid", typeof(Guid)), ("UserUid", typeof(Guid)), ("Subject", typeof(string)),
                ("Body", typeof(string)));
            EndpointTasks.Ensure(server, "IcMessageLog", ("Date", typeof(DateTime)), ("Message", typeof(string)), ("Success", typeof(bool)));
            EndpointTasks.On(server, "IIcAuthenticationClientEndpoint", "CheckPersonPracticeAccount", call => Check(call, "CheckPersonPracticeAccount", "PersonUid", "person"));
            EndpointTasks.On(server, "IIcAuthenticationClientEndpoint", "CheckUserAccount", call => Check(call, "CheckUserAccount", "UserUid", "user"));
            EndpointTasks.On(server, "IIcAuthenticationClientEndpoint", "CheckUserAndPatientHaveActivePortalAccounts", call =>
            {
                JObject request = EndpointTasks.Read(call.Args[0]);
                bool user = HasAccount(call, (Guid)request["UserUid"]);
                bool patient = HasAccount(call, (Guid)request["PatientUid"]);
                Exchange(call, "CheckUserAndPatientHaveActivePortalAccounts", user && patient);
                return EndpointTasks.Answer(new { UserHasActiveAccount = user, PatientHasActiveAccount = patient });
            });
            EndpointTasks.On(server, "IIcPortalMessageClientEndpoint", "SendMessageToPatient", call =>
            {
                JObject request = EndpointTasks.Read(call.Args[0]);
                bool sent = HasAccount(call, (Guid)request["UserUid"]) && HasAccount(call, (Guid)request["PatientUid"]);
                Exchange(call, "SendMessageToPatient", sent);
                if (!sent)
                {
                    return EndpointTasks.Answer(new { Sent = false, Error = "The user or the patient has no active portal account." });
                }
                Guid messageUid = Guid.NewGuid();
                EndpointTasks.Add(call, "PortalMessage", messageUid, (Guid)request["PatientUid"], (Guid)request["UserUid"], (string)request["Subject"], (string)request["Body"]);
                return EndpointTasks.Answer(new { Sent = true, MessageUid = messageUid });
            });
            EndpointTasks.On(server, "IIcDeleteMessageClientEndpoint", "DeleteMessage", call =>
            {
                DataRow message = EndpointTasks.Find(call, "PortalMessage", "MessageUid", (Guid)EndpointTasks.Read(call.Args[0])["MessageUid"]);
                message?.Table.Rows.Remove(message);
                Exchange(call, "DeleteMessage", message != null);
                return EndpointTasks.Answer(new { Deleted = message != null });
            });
            EndpointTasks.On(server, "IIcClientServicesEndpoint", "IsLastAuthenticationSuccessful", call =>
            {
                DataRow last = EndpointTasks.Rows(call, "IcMessageLog").Where(r => ((string)r["Message"]).StartsWith("Check")).LastOrDefault();
                return EndpointTasks.Answer(new { Successful = last != null && (bool)last["Success"], Date = last?["Date"] });
            });
            EndpointTasks.On(server, "IIcClientMessageLoggerEndpoint", "SelectIcMessageLog", call =>
            {
                string text = (string)EndpointTasks.Read(call.Args[0])?["MessageContains"] ?? "";
                return EndpointTasks.Answer(EndpointTasks.Rows(call, "IcMessageLog").Where(r => ((string)r["Message"]).Contains(text))
                    .Select(r => new { Date = r["Date"], Message = r["Message"] }));
            });
            // Message and count, by position (the client's value tuples).
            EndpointTasks.On(server, "IIcClientMessageLoggerEndpoint", "GetDistinctListOfMessages", call => EndpointTasks.Answer(EndpointTasks.Rows(call, "IcMessageLog")
                .GroupBy(r => (string)r["Message"]).Select(g => new { Item1 = g.Key, Item2 = g.Count() })));
            EndpointTasks.On(server, "IIcClientMessageLoggerEndpoint", "GetTotalCountOfMessages", call => EndpointTasks.Rows(call, "IcMessageLog").Count());
        }

        /// <summary>args: a request naming the person in <paramref name="field"/>.</summary>
        private static string Check(TaskCall call, string task, string field, string who)
        {
            bool active = HasAccount(call, (Guid)EndpointTasks.Read(call.Args[0])[field]);
            Exchange(call, task, active);
            return EndpointTasks.Answer(new { IsAuthenticated = active, Message = "The " + who + (active ? " has" : " has no") + " active portal account." });
        }

        private static bool HasAccount(TaskCall call, Guid personUid)
        {
            return EndpointTasks.Find(call, "PortalAccount", "PersonUid", personUid)?["Active"] as bool? ?? false;
        }

        /// <summary>Records an exchange with the portal and logs its outcome.</summary>
        private static void Exchange(TaskCall call, string task, bool success)
        {
            EndpointTasks.Forward(call, "InteliChart", task);
            EndpointTasks.Add(call, "IcMessageLog", DateTime.Now, task + (success ? ": accepted" : ": refused"), success);
        }
    }
}
