// Stand-in for the product's application server: the Emedix clearing house
// (IEmedixClientEndpoint). The portal's accounts per connection mode are rows of EmedixSetting;
// claim status checks are rows of ClaimStatusCheck; the visit codes and insurance payers it
// reads are rows of VisitCode and InsurancePayer. The clearing house itself is not rebuilt: its
// plain stand-in is a mailbox (EmedixFile) that keeps the files sent to it and lists, hands out
// and archives them; every exchange with it is recorded in the Outbox table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Code validation, claim files, claim status and the portal's settings.</summary>
    public static class EmedixTasks
    {
        private const string Endpoint = "IEmedixClientEndpoint";

        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "EmedixSetting", ("Mode", typeof(string)), ("UserName", typeof(string)), ("Url", typeof(string)), ("SubmissionMode", typeof(string)));
            EndpointTasks.Ensure(server, "EmedixFile", ("FileUid", typeof(Guid)), ("Mode", typeof(string)), ("FileName", typeof(string)), ("Content", typeof(string)),
                ("Archived", typeof(bool)), ("Date", typeof(DateTime)));
            EndpointTasks.Ensure(server, "ClaimStatusCheck", ("SuperbillUid", typeof(Guid)), ("Status", typeof(string)), ("LastChecked", typeof(DateTime)));
            EndpointTasks.Ensure(server, "VisitCode", ("VisitUid", typeof(Guid)), ("Code", typeof(string)));
            EndpointTasks.Ensure(server, "InsurancePayer", ("Active", typeof(bool)), ("ClaimStatusPayerId", typeof(string)));
            On(server, "CallCodeValidation", call =>
            {
                Exchange(call, "CallCodeValidation");
                bool coded = EndpointTasks.Rows(call, "VisitCode").Any(r => r["VisitUid"].Equals(call.Args[0]) && !string.IsNullOrWhiteSpace(r["Code"] as string));
                return EndpointTasks.Answer(new { IsValid = coded, Messages = coded ? new string[0] : new[] { "The visit has no codes to bill." } });
            });
            On(server, "IsClaimStatusPayerDefinedOnAnyActiveInsurancePayer", call =>
                EndpointTasks.Rows(call, "InsurancePayer").Any(r => true.Equals(r["Active"]) && !string.IsNullOrEmpty(r["ClaimStatusPayerId"] as string)));
            // args: superbills (a JSON array, or an array as it is).
            On(server, "GetClaimStatusCheckDetailsForSuperbillList", call =>
            {
                var superbills = new HashSet<Guid>(call.Args[0] is string json ? JArray.Parse(json).Select(t => (Guid)t) : (IEnumerable<Guid>)call.Args[0]);
                return EndpointTasks.Answer(EndpointTasks.Rows(call, "ClaimStatusCheck").Where(r => superbills.Contains((Guid)r["SuperbillUid"]))
                    .Select(r => new { SuperbillUid = r["SuperbillUid"], Status = r["Status"], LastChecked = r["LastChecked"] }));
            });
            // The rest: args connection mode (by name), then the request.
            foreach (string list in new[] { "RequestDirectoryList", "RequestDirectoryListAsync", "RequestDirectoryListTestWcf" })
            {
                On(server, list, call => EndpointTasks.Answer(new { FileNames = Files(call, list, "").Select(r => r["FileName"]) }));
            }
            On(server, "RequestDirectoryStatementList", call => EndpointTasks.Answer(new { FileNames = Files(call, "RequestDirectoryStatementList", "statement").Select(r => r["FileName"]) }));
            foreach (string responses in new[] { "RequestResponses", "RequestResponsesAsync" })
            {
                On(server, responses, call => EndpointTasks.Answer(new { Contents = Files(call, responses, "").Select(r => r["Content"]) }));
            }
            foreach (string connected in new[] { "IsConnected", "IsConnectedAsync" })
            {
                On(server, connected, call =>
                {
                    bool isConnected = !string.IsNullOrEmpty(Setting(call)?["UserName"] as string);
                    return EndpointTasks.Answer(new { IsConnected = isConnected, Message = "The " + call.Args[0] + " connection " + (isConnected ? "has" : "has no") + " account." });
                });
            }
            foreach (string send in new[] { "SendFile", "SendFileAsync" })
            {
                On(server, send, call =>
                {
                    JObject file = EndpointTasks.Read(call.Args[1]);
                    if (string.IsNullOrEmpty((string)file["Content"]))
                    {
                        return EndpointTasks.Answer(new { Success = false, Message = "The file " + file["FileName"] + " is empty." });
                    }
                    return EndpointTasks.Answer(new { Success = true, FileUid = Keep(call, send, (string)file["FileName"], (string)file["Content"]) });
                });
            }
            // An ANSI X12 interchange opens with its ISA segment.
            On(server, "SendClaimStatusRequestANSI", call =>
            {
                string content = (string)EndpointTasks.Read(call.Args[1])["Content"] ?? "";
                bool accepted = content.StartsWith("ISA");
                Guid fileUid = accepted ? Keep(call, "SendClaimStatusRequestANSI", "ClaimStatus.276", content) : Guid.Empty;
                return EndpointTasks.Answer(new { Accepted = accepted, FileUid = fileUid });
            });
            On(server, "GetCsiReportANSI", call =>
            {
                Exchange(call, "GetCsiReportANSI");
                DataRow file = EndpointTasks.Find(call, "EmedixFile", "FileUid", (Guid)EndpointTasks.Read(call.Args[1])["FileUid"]);
                return EndpointTasks.Answer(new { Report = file == null ? null : file["FileName"] + " received " + ((DateTime)file["Date"]).ToString("u") + ", " + ((string)file["Content"]).Length + " characters." });
            });
            // args: settings (with their connection mode).
            On(server, "SetOverrideSetings", call =>
            {
                JObject settings = EndpointTasks.Read(call.Args[0]);
                DataRow row = EndpointTasks.Find(call, "EmedixSetting", "Mode", (string)settings["Mode"]) ?? EndpointTasks.Add(call, "EmedixSetting", (string)settings["Mode"]);
                row["UserName"] = (string)settings["UserName"];
                row["Url"] = (string)settings["Url"];
                return null;
            });
            foreach (string archive in new[] { "ArchiveFile", "ArchiveFileAsync" })
            {
                On(server, archive, call => EndpointTasks.Answer(new { Success = Archive(call, archive, "FileUid", (Guid)EndpointTasks.Read(call.Args[1])["FileUid"]) }));
            }
            foreach (string archive in new[] { "ArchiveResponse", "ArchiveResponseAsync" })
            {
                On(server, archive, call => EndpointTasks.Answer(new { Success = Archive(call, archive, "FileName", (string)EndpointTasks.Read(call.Args[1])["FileName"]) }));
            }
            foreach (string request in new[] { "RequestFile", "RequestFileAsync" })
            {
                On(server, request, call =>
                {
                    Exchange(call, request);
                    DataRow file = EndpointTasks.Find(call, "EmedixFile", "FileUid", (Guid)EndpointTasks.Read(call.Args[1])["FileUid"]);
                    return file == null ? null : EndpointTasks.Answer(new { FileName = file["FileName"], Content = file["Content"] });
                });
            }
            On(server, "GetSettings", call =>
            {
                DataRow row = Setting(call);
                return row == null ? null : EndpointTasks.Answer(new { Mode = row["Mode"], UserName = row["UserName"], Url = row["Url"] });
            });
            On(server, "GetSubmissionMode", call =>
            {
                if (!(Setting(call)?["SubmissionMode"] is string mode))
                {
                    throw new InvalidOperationException("The " + call.Args[0] + " connection has no submission mode.");
                }
                return mode;
            });
            // args: the superbills; the claim status request built for them, a segment each.
            On(server, "ProcessClaimStatus", call => ClaimStatusRequest(call, "~"));
            On(server, "ProcessFormattedClaimStatus", call => ClaimStatusRequest(call, "~\n"));
            // args: the request built, the clearing house's answer; superbills the answer names are answered.
            On(server, "ProcessClaimStatusSendResponseContent", call =>
            {
                string content = (string)call.Args[1] ?? "";
                List<DataRow> answered = EndpointTasks.Rows(call, "ClaimStatusCheck")
                    .Where(r => "Requested".Equals(r["Status"]) && content.IndexOf(r["SuperbillUid"].ToString(), StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                foreach (DataRow check in answered)
                {
                    check["Status"] = "Answered";
                    check["LastChecked"] = DateTime.Now;
                }
                return EndpointTasks.Answer(new { Content = content, SuperbillCount = answered.Count });
            });
        }

        private static void On(TaskServer server, string method, Func<TaskCall, object> handler)
        {
            EndpointTasks.On(server, Endpoint, method, handler);
        }

        private static void Exchange(TaskCall call, string task)
        {
            EndpointTasks.Forward(call, "Emedix", task);
        }

        private static DataRow Setting(TaskCall call)
        {
            return EndpointTasks.Find(call, "EmedixSetting", "Mode", call.Args[0]);
        }

        /// <summary>The mailbox's files of the call's connection mode that are not archived and whose names hold the request's filter and <paramref name="contains"/>.</summary>
        private static IEnumerable<DataRow> Files(TaskCall call, string task, string contains)
        {
            Exchange(call, task);
            string filter = (string)EndpointTasks.Read(call.Args[1])?["FileNameFilter"] ?? "";
            return EndpointTasks.Rows(call, "EmedixFile").Where(r => r["Mode"].Equals(call.Args[0]) && !(bool)r["Archived"]
                && ((string)r["FileName"]).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0
                && ((string)r["FileName"]).IndexOf(contains, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        /// <summary>Puts a file sent into the mailbox of the call's connection mode; its id.</summary>
        private static Guid Keep(TaskCall call, string task, string fileName, string content)
        {
            Exchange(call, task);
            Guid fileUid = Guid.NewGuid();
            EndpointTasks.Add(call, "EmedixFile", fileUid, call.Args[0], fileName, content, false, DateTime.Now);
            return fileUid;
        }

        private static bool Archive(TaskCall call, string task, string column, object value)
        {
            Exchange(call, task);
            DataRow file = EndpointTasks.Rows(call, "EmedixFile").FirstOrDefault(r => r["Mode"].Equals(call.Args[0]) && r[column].Equals(value) && !(bool)r["Archived"]);
            if (file != null)
            {
                file["Archived"] = true;
            }
            return file != null;
        }

        private static string ClaimStatusRequest(TaskCall call, string separator)
        {
            List<Guid> superbills = EndpointTasks.Read(call.Args[0])["SuperbillUids"].Select(t => (Guid)t).ToList();
            foreach (Guid superbillUid in superbills)
            {
                DataRow check = EndpointTasks.Find(call, "ClaimStatusCheck", "SuperbillUid", superbillUid) ?? EndpointTasks.Add(call, "ClaimStatusCheck", superbillUid);
                check["Status"] = "Requested";
                check["LastChecked"] = DateTime.Now;
            }
            return EndpointTasks.Answer(new { Content = string.Concat(superbills.Select(s => "TRN*1*" + s + separator)), SuperbillCount = superbills.Count });
        }
    }
}
