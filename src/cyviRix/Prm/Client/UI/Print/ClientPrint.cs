/*
 * Builds plain-text lines for a prescription or a report request and hands them to
 * Printing.PrintSink under a title. PrintPrescription reads the visit and its patient through the
 * medication's own object context, prints, then marks the medication prescribed unless reprinting.
 * PrintReport lists the report uid and each parameter.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Prints prescriptions and reports on the client's printer.</summary>
    public static class ClientPrint
    {
        /// <summary>
        /// Prints the prescription on paper; unless it is a reprint, the medication is then
        /// prescribed.
        /// </summary>
        public static void PrintPrescription(PrmForm owner, RelVisitMedication relVisitMedication, bool reprint)
        {
            Visit visit = relVisitMedication.Context.GetObjectFromTable<Visit>(relVisitMedication.VisitUid);
            // A missing visit leaves patient null, and the line below then prints an empty name
            // after "Patient: " instead of failing.
            Person patient = visit == null ? null : relVisitMedication.Context.GetObjectFromTable<Person>(visit.PatientUid);
            StringBuilder text = new StringBuilder();
            text.AppendLine("Patient: " + (patient == null ? "" : patient.FullName));
            text.AppendLine("Date: " + DateTime.Today.ToShortDateString());
            text.AppendLine("Rx: " + relVisitMedication.MedicationName);
            text.AppendLine("Sig: " + relVisitMedication.Sig);
            text.AppendLine("Quantity: " + relVisitMedication.Quantity);
            text.AppendLine("Refills: " + relVisitMedication.Refills);
            Printing.PrintSink.Print("Prescription", text.ToString());
            // Prescribed is set only after Print returns, so a print that throws leaves it as it
            // was; nothing here saves the context.
            if (!reprint)
            {
                relVisitMedication.Prescribed = true;
            }
        }

        /// <summary>Runs the report with the parameters and prints it.</summary>
        public static void PrintReport(object owner, Guid reportUid, NameValueCollection parameters, bool preview)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("Report: " + reportUid);
            // A key with several values prints them comma-joined, as the NameValueCollection
            // indexer returns them.
            foreach (string name in parameters.AllKeys)
            {
                text.AppendLine(name + "=" + parameters[name]);
            }
            // Preview changes only the title given to the sink.
            Printing.PrintSink.Print(preview ? "Report preview" : "Report", text.ToString());
        }
    }
}
