// Stand-in for the product's application server: the e-mail provider integration
// (IEmailClientEndpoint). The partner and its mode are system settings; blocked addresses are
// rows of EmailBlock and mail sent is tracked in EmailTracking. The provider (SendGrid) is not
// rebuilt: what would go to it is recorded in the Outbox table, and it holds nothing that this
// server's own rows do not.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Activation, blocked addresses, test mail and tracking of the e-mail provider.</summary>
    public static class EmailTasks
    {
        private const string Endpoint = "IEmailClientEndpoint";
        private const string Partner = "EmailIntegrationPartnerUid";

        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "EmailBlock", ("EmailAddress", typeof(string)), ("IsBlocked", typeof(bool)), ("Reason", typeof(string)), ("Source", typeof(string)),
                ("ChangedBy", typeof(Guid)));
            EndpointTasks.Ensure(server, "EmailTracking", ("EmailTrackingUid", typeof(Guid)), ("EmailAddress", typeof(string)), ("Status", typeof(string)),
                ("Date", typeof(DateTime)), ("Response", typeof(string)));
            EndpointTasks.Ensure(server, "EmailUnsubscribeGroup", ("SendGroup", typeof(string)), ("GroupId", typeof(int)), ("Name", typeof(string)));
            EndpointTasks.On(server, Endpoint, "ResetIsBlocked", call =>
            {
                bool blocked = EndpointTasks.IsSet(call, "EmailProviderBlocked");
                EndpointTasks.SetSetting(call, "EmailProviderBlocked", false);
                return blocked;
            });
            // args: partner, test mode. One partner at a time.
            EndpointTasks.On(server, Endpoint, "Activate", call =>
            {
                string partner = EndpointTasks.Setting(call, Partner);
                if (!string.IsNullOrEmpty(partner) && partner != call.Args[0].ToString())
                {
                    return false;
                }
                EndpointTasks.SetSetting(call, Partner, call.Args[0]);
                EndpointTasks.SetSetting(call, "EmailTestMode", call.Args[1]);
                return true;
            });
            EndpointTasks.On(server, Endpoint, "Deactivate", call =>
            {
                if (EndpointTasks.Setting(call, Partner) != call.Args[0].ToString())
                {
                    return false;
                }
                EndpointTasks.SetSetting(call, Partner, "");
                return true;
            });
            EndpointTasks.On(server, Endpoint, "GetEmailBlockStatusWithProviderRefresh", call =>
            {
                EndpointTasks.Forward(call, "SendGrid", "GetEmailBlockStatus");
                return EndpointTasks.Answer(BlockStatus(call, (string)call.Args[0]));
            });
            EndpointTasks.On(server, Endpoint, "GetEmailProviderConfiguration", call =>
            {
                string partner = EndpointTasks.Setting(call, Partner);
                return EndpointTasks.Answer(new
                {
                    IntegrationPartnerUid = string.IsNullOrEmpty(partner) ? Guid.Empty : new Guid(partner),
                    TestMode = EndpointTasks.IsSet(call, "EmailTestMode"),
                    IsActive = IsActive(call)
                });
            });
            EndpointTasks.On(server, Endpoint, "GetIsProviderConnectionAvailable", call => IsActive(call) && !EndpointTasks.IsSet(call, "EmailProviderBlocked"));
            // args: change request, user.
            EndpointTasks.On(server, Endpoint, "ProcessEmailStatusChangeRequest", call =>
            {
                JObject request = EndpointTasks.Read(call.Args[0]);
                bool changed = (bool)request["Block"] != IsBlocked(call, (string)request["EmailAddress"]);
                SetBlock(call, (string)request["EmailAddress"], (bool)request["Block"], (string)request["Reason"], "Local", (Guid)call.Args[1]);
                return changed;
            });
            EndpointTasks.On(server, Endpoint, "ReadBlockStatusAll", call => EndpointTasks.Answer(EndpointTasks.Rows(call, "EmailBlock")
                .Where(r => r["Source"].Equals(call.Args[0]))
                .ToDictionary(r => (string)r["EmailAddress"], r => BlockStatus(call, (string)r["EmailAddress"]))));
            // args: a LIKE pattern (% any text, _ one character).
            EndpointTasks.On(server, Endpoint, "ReadEmailStatusList", call =>
            {
                var pattern = new Regex("^" + Regex.Escape((string)call.Args[0]).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
                return EndpointTasks.Answer(EndpointTasks.Rows(call, "EmailBlock").Concat(EndpointTasks.Rows(call, "EmailTracking"))
                    .Select(r => ((string)r["EmailAddress"]).ToLowerInvariant()).Distinct().Where(a => pattern.IsMatch(a)).OrderBy(a => a)
                    .Select(a => new { EmailAddress = a, IsBlocked = IsBlocked(call, a), LastStatus = LastTracking(call, a)?["Status"] }));
            });
            EndpointTasks.On(server, Endpoint, "ReadEmailTrackingAndResponseDetail", call =>
            {
                DataRow tracking = EndpointTasks.Find(call, "EmailTracking", "EmailTrackingUid", call.Args[0]);
                return tracking == null ? null : EndpointTasks.Answer(new
                {
                    EmailTrackingUid = tracking["EmailTrackingUid"], EmailAddress = tracking["EmailAddress"], Status = tracking["Status"], Response = tracking["Response"]
                });
            });
            EndpointTasks.On(server, Endpoint, "ReadEmailTrackingLastRecord", call =>
            {
                DataRow tracking = LastTracking(call, (string)call.Args[0]);
                return tracking == null ? null : EndpointTasks.Answer(new
                {
                    EmailTrackingUid = tracking["EmailTrackingUid"], EmailAddress = tracking["EmailAddress"], Status = tracking["Status"], Date = tracking["Date"]
                });
            });
            // args: e-mail, callback definition.
            EndpointTasks.On(server, Endpoint, "SendTestEmailOnly", call =>
            {
                string to = (string)EndpointTasks.Read(call.Args[0])["To"];
                if (IsBlocked(call, to))
                {
                    return EndpointTasks.Answer(new { Success = false, Message = "Mail to " + to + " is blocked." });
                }
                Guid trackingUid = Send(call, to);
                return EndpointTasks.Answer(new { Success = true, EmailTrackingUid = trackingUid });
            });
            EndpointTasks.On(server, Endpoint, "SyncSendGridProvider", call =>
            {
                EndpointTasks.Forward(call, "SendGrid", "SyncBlocks");
                foreach (var block in EndpointTasks.Read(call.Args[0]).Properties())
                {
                    SetBlock(call, block.Name, (bool)block.Value["IsBlocked"], (string)block.Value["Reason"], "Provider", Guid.Empty);
                }
                return true;
            });
            EndpointTasks.On(server, Endpoint, "UnsubscribeGroups", call => EndpointTasks.Answer(EndpointTasks.Rows(call, "EmailUnsubscribeGroup")
                .ToDictionary(r => (string)r["SendGroup"], r => new { GroupId = r["GroupId"], Name = r["Name"] })));
        }

        /// <summary>An e-mail partner is set.</summary>
        public static bool IsActive(TaskCall call)
        {
            return !string.IsNullOrEmpty(EndpointTasks.Setting(call, Partner));
        }

        public static bool IsBlocked(TaskCall call, string address)
        {
            return Block(call, address)?["IsBlocked"] as bool? ?? false;
        }

        /// <summary>Hands the mail to the provider, which accepts it, and tracks it as sent; the tracking record's id.</summary>
        public static Guid Send(TaskCall call, string address)
        {
            EndpointTasks.Forward(call, "SendGrid", "Send");
            Guid trackingUid = Guid.NewGuid();
            EndpointTasks.Add(call, "EmailTracking", trackingUid, address, "Sent", DateTime.Now, "Accepted for delivery to " + address);
            return trackingUid;
        }

        private static DataRow Block(TaskCall call, string address)
        {
            return EndpointTasks.Rows(call, "EmailBlock").FirstOrDefault(r => string.Equals((string)r["EmailAddress"], address, StringComparison.OrdinalIgnoreCase));
        }

        private static object BlockStatus(TaskCall call, string address)
        {
            DataRow block = Block(call, address);
            return new { EmailAddress = address, IsBlocked = IsBlocked(call, address), Reason = block?["Reason"] as string };
        }

        private static void SetBlock(TaskCall call, string address, bool blocked, string reason, string source, Guid changedBy)
        {
            DataRow block = Block(call, address) ?? EndpointTasks.Add(call, "EmailBlock", address);
            block["IsBlocked"] = blocked;
            block["Reason"] = reason;
            block["Source"] = source;
            block["ChangedBy"] = changedBy;
        }

        private static DataRow LastTracking(TaskCall call, string address)
        {
            return EndpointTasks.Rows(call, "EmailTracking").Where(r => string.Equals((string)r["EmailAddress"], address, StringComparison.OrdinalIgnoreCase))
                .OrderBy(r => (DateTime)r["Date"]).LastOrDefault();
        }
    }
}
