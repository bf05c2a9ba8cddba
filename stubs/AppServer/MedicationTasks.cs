// Stand-in for the product's application server: the stored procedures (named fetches) of the
// medication, prescription, formulary and lab result screens, answered from the stand-in's own
// tables.
// The formulary and drug data behind them (First Databank, payer formulary files) are not
// rebuilt: the view tables hold the rows a formulary download or the drug database would give,
// and the stand-in selects from them as the procedures do.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Neo.Core;
using Newtonsoft.Json;

namespace ApplicationServerStandIn
{
    /// <summary>Named fetches of the medication screens.</summary>
    public static class MedicationTasks
    {
        public static void Register(TaskServer server)
        {
            // DrFirst (Apprise) is not reached: the numbers that can receive text messages are
            // those the SmsCapablePhone table holds; each request is recorded in the Outbox.
            EndpointTasks.Ensure(server, "SmsCapablePhone", ("Number", typeof(string)));
            server.Register("cyviRix.FrameworkBO.Services.DrFirst.IPatientRxNotificationService", "CheckSMSCapabilities", call =>
            {
                lock (call.Data)
                {
                    EndpointTasks.Forward(call, "DrFirst", "CheckSMSCapabilities");
                    List<string> numbers = JsonConvert.DeserializeObject<List<string>>((string)call.Args[0]);
                    return EndpointTasks.Answer(numbers.Where(n => EndpointTasks.Find(call, "SmsCapablePhone", "Number", n) != null).ToList());
                }
            });
            // The drug searched (up to @maxRows rows of its MEDID) and the alternatives the
            // alternatives list names for it (rows whose AlternativeOfMEDID is that MEDID).
            server.Database.RegisterNamedFetch("LoadViewFindDispensable", (data, args) =>
            {
                object medid = Arg(args, "@medid");
                object alternativesOrg = Arg(args, "@FormularyAlternativesOrgUid");
                DataTable drugs = DataSetDataStore.Select(data, "ViewFindDispensable", "MEDID = {0} and AlternativeOfMEDID = null", medid);
                int maxRows = Convert.ToInt32(Arg(args, "@maxRows") ?? int.MaxValue);
                while (drugs.Rows.Count > maxRows)
                {
                    drugs.Rows.RemoveAt(drugs.Rows.Count - 1);
                }
                DataTable alternatives = alternativesOrg == null
                    ? drugs.Clone()
                    : DataSetDataStore.Select(data, "ViewFindDispensable", "AlternativeOfMEDID = {0} and FormularyAlternativesOrgUid = {1}", medid, alternativesOrg);
                return Result(drugs, alternatives, "IsAlternative");
            });
            // The pharmacy fills of a patient medication.
            server.Database.RegisterNamedFetch("LoadViewFindFills", (data, args) =>
            {
                DataSet result = new DataSet();
                result.Tables.Add(DataSetDataStore.Select(data, "ViewFindFills", "RelPatientMedicationUid = {0}", Arg(args, "@RelPatientMedicationUid")));
                return result;
            });
            // A patient's medications with their prescriptions and dosing steps.
            server.Database.RegisterNamedFetch("LoadPatientMedication", (data, args) =>
            {
                DataTable medications = DataSetDataStore.Select(data, "RelPatientMedication", "PatientUid = {0}", Arg(args, "@p_PatientUid"));
                DataTable sigs = DataSetDataStore.Select(data, "MedicationSIG", "MedicationSIGUid = {0}", Guid.Empty);
                DataTable details = DataSetDataStore.Select(data, "SIGDetail", "MedicationSIGUid = {0}", Guid.Empty);
                foreach (DataRow medication in medications.Rows)
                {
                    sigs.Merge(DataSetDataStore.Select(data, "MedicationSIG", "MedicationSIGUid = {0}", medication["MedicationSIGUid"]));
                    details.Merge(DataSetDataStore.Select(data, "SIGDetail", "MedicationSIGUid = {0}", medication["MedicationSIGUid"]));
                }
                DataSet result = new DataSet();
                result.Tables.Add(medications);
                result.Tables.Add(sigs);
                result.Tables.Add(details);
                return result;
            });
            // The lab orders of a patient's visit (through their visit procedures) with their results.
            server.Database.RegisterNamedFetch("LoadHL7ObservationOrder", (data, args) =>
            {
                DataTable orders = DataSetDataStore.Select(data, "ObservationOrder", "PatientUid = {0} and VisitProcedure.VisitUid = {1}",
                    Arg(args, "@PatientUid"), new Guid(Convert.ToString(Arg(args, "@VisitUid"))));
                DataTable values = DataSetDataStore.Select(data, "ObservationValue", "ObservationOrderUid = {0}", Guid.Empty);
                foreach (DataRow order in orders.Rows)
                {
                    values.Merge(DataSetDataStore.Select(data, "ObservationValue", "ObservationOrderUid = {0}", order["ObservationOrderUid"]));
                }
                DataSet result = new DataSet();
                result.Tables.Add(orders);
                result.Tables.Add(values);
                return result;
            });
        }

        /// <summary>The value given for a parameter of a named fetch ("@name", value, ...); null when not given.</summary>
        internal static object Arg(object[] args, string name)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (string.Equals(args[i] as string, name, StringComparison.OrdinalIgnoreCase))
                {
                    return args[i + 1];
                }
            }
            return null;
        }

        /// <summary>One result table of the first rows, then the second with their flag column set.</summary>
        private static DataSet Result(DataTable first, DataTable second, string flagColumn)
        {
            DataTable table = first.Copy();
            if (!table.Columns.Contains(flagColumn))
            {
                table.Columns.Add(flagColumn, typeof(bool));
            }
            foreach (DataRow row in table.Rows)
            {
                row[flagColumn] = false;
            }
            foreach (DataRow row in second.Rows)
            {
                DataRow added = table.Rows.Add(row.ItemArray.Take(second.Columns.Count).ToArray());
                added[flagColumn] = true;
            }
            DataSet result = new DataSet();
            result.Tables.Add(table);
            return result;
        }
    }
}
