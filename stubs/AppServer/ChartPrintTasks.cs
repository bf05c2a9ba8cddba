// Stand-in for the product's application server: chart printing and record disclosure
// (ICustomChartPrintClientEndpoint). The chart renderer (PDF) is not rebuilt: a printed chart is
// a plain-text document naming the patient, the visit and the sections asked for. Disclosures
// are rows of the RecordDisclosure table; charts kept for download are rows of ChartAttachment.
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Prints charts, records their disclosure, and keeps printed charts to be read in chunks.</summary>
    public static class ChartPrintTasks
    {
        private const string Endpoint = "ICustomChartPrintClientEndpoint";

        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "RecordDisclosure", ("RecordDisclosureUid", typeof(Guid)), ("PatientUid", typeof(Guid)), ("VisitUid", typeof(Guid)),
                ("DisclosedTo", typeof(string)), ("Reason", typeof(string)), ("Workstation", typeof(string)), ("Date", typeof(DateTime)));
            EndpointTasks.Ensure(server, "ChartAttachment", ("AttachmentUid", typeof(Guid)), ("Content", typeof(byte[])), ("Password", typeof(string)));
            // args: parameters, patient, visit, disclosure text.
            EndpointTasks.On(server, Endpoint, "PrintPatientChartFromPortal", call =>
            {
                Disclose(call, (Guid)call.Args[1], (Guid)call.Args[2], "Patient portal", (string)call.Args[3], null);
                return Chart(call.Args[0], (Guid)call.Args[1], (Guid)call.Args[2], (string)call.Args[3]);
            });
            EndpointTasks.On(server, Endpoint, "PrintOneChart", call => Chart(call.Args[0], (Guid)call.Args[1], (Guid)call.Args[2], (string)call.Args[3]));
            // args: patient, visit, parameters, disclosure (DiscloseAuditData or RecordDisclosureAuditCreationData), audit, format.
            EndpointTasks.On(server, Endpoint, "PrintChart", call => Printed(call));
            EndpointTasks.On(server, Endpoint, "PrintChartWithRecordDisclosure", call => Printed(call));
            // args: patient, visit, parameters, disclosure, audit, zip password, header and footer.
            EndpointTasks.On(server, Endpoint, "PrintChartWithRecordDisclosureAsync", call =>
            {
                JObject disclosure = EndpointTasks.Read(call.Args[3]);
                Disclose(call, (Guid)call.Args[0], (Guid)call.Args[1], (string)disclosure?["DisclosedTo"], (string)disclosure?["DisclosureReason"], call.Args[4]);
                byte[] chart = WithHeaderAndFooter(Chart(call.Args[2], (Guid)call.Args[0], (Guid)call.Args[1], null), (NameValueCollection)call.Args[6]);
                Guid attachmentUid = Guid.NewGuid();
                EndpointTasks.Add(call, "ChartAttachment", attachmentUid, chart, call.Args[5]);
                return attachmentUid;
            });
            EndpointTasks.On(server, Endpoint, "DeleteCompleteChartAttachment", call =>
            {
                DataRow attachment = EndpointTasks.Find(call, "ChartAttachment", "AttachmentUid", call.Args[0]);
                attachment?.Table.Rows.Remove(attachment);
                return attachment != null;
            });
            EndpointTasks.On(server, Endpoint, "AddDisclosureHeaderAndFooter", call => EndpointTasks.Answer(new
            {
                Content = WithHeaderAndFooter((byte[])EndpointTasks.Read(call.Args[0])["Content"], (NameValueCollection)call.Args[1])
            }));
            // args: attachment, start index, chunk size.
            EndpointTasks.On(server, Endpoint, "GetAttachmentChunk", call =>
            {
                DataRow attachment = EndpointTasks.Find(call, "ChartAttachment", "AttachmentUid", call.Args[0]);
                if (attachment == null)
                {
                    throw new ArgumentException("There is no chart attachment " + call.Args[0] + ".");
                }
                return ((byte[])attachment["Content"]).Skip((int)call.Args[1]).Take((int)call.Args[2]).ToArray();
            });
        }

        /// <summary>Prints the chart and records the disclosure given (when one is given) with its audit data.</summary>
        private static string Printed(TaskCall call)
        {
            JObject disclosure = EndpointTasks.Read(call.Args[3]);
            Guid disclosureUid = disclosure == null ? Guid.Empty
                : Disclose(call, (Guid)call.Args[0], (Guid)call.Args[1], (string)disclosure["DisclosedTo"], (string)disclosure["DisclosureReason"], call.Args[4]);
            return EndpointTasks.Answer(new { Document = Chart(call.Args[2], (Guid)call.Args[0], (Guid)call.Args[1], null), RecordDisclosureUid = disclosureUid });
        }

        private static Guid Disclose(TaskCall call, Guid patientUid, Guid visitUid, string disclosedTo, string reason, object audit)
        {
            Guid disclosureUid = Guid.NewGuid();
            EndpointTasks.Add(call, "RecordDisclosure", disclosureUid, patientUid, visitUid, disclosedTo, reason, (string)EndpointTasks.Read(audit)?["Workstation"], DateTime.Now);
            return disclosureUid;
        }

        /// <summary>The printed chart: patient and visit, then a line per section asked for, then the disclosure text.</summary>
        private static byte[] Chart(object parameters, Guid patientUid, Guid visitUid, string disclosure)
        {
            var text = new StringBuilder("Chart of patient " + patientUid + ", visit " + visitUid + "\n");
            foreach (JToken section in (JArray)EndpointTasks.Read(parameters)?["Sections"] ?? new JArray())
            {
                text.Append(section).Append('\n');
            }
            if (!string.IsNullOrEmpty(disclosure))
            {
                text.Append("Disclosure: ").Append(disclosure).Append('\n');
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        private static byte[] WithHeaderAndFooter(byte[] document, NameValueCollection parameters)
        {
            string header = parameters?["Header"] == null ? "" : parameters["Header"] + "\n";
            string footer = parameters?["Footer"] == null ? "" : parameters["Footer"] + "\n";
            return Encoding.UTF8.GetBytes(header + Encoding.UTF8.GetString(document) + footer);
        }
    }
}
