// Stand-in for the product's application server: the stored procedures the checkout reads
// (LoadCheckout, LoadReferralsSortedForOPS, LoadEduFormInformationPrintedDate), answered from the
// stand-in's own tables. Referrals are rows of VisitReferral (VisitUid, ProviderUid, DisplayOrder).
using System;
using System.Data;
using System.Linq;
using Neo.Core;

namespace ApplicationServerStandIn
{
    /// <summary>The named fetches of the checkout.</summary>
    public static class CheckoutFetches
    {
        public static void Register(TaskServer server)
        {
            // @guid: the appointment; its visits, deposits and superbills come with it.
            server.Database.RegisterNamedFetch("LoadCheckout", (database, args) =>
            {
                object appointmentUid = Argument(args, "@guid");
                DataSet result = new DataSet();
                foreach (string table in new[] { "Appointment", "Visit", "Deposit", "Superbill" })
                {
                    result.Tables.Add(DataSetDataStore.Select(database, table, "AppointmentUid = {0}", appointmentUid));
                }
                return result;
            });
            // @guid: the visit; the providers it referred the patient to, in referral order.
            server.Database.RegisterNamedFetch("LoadReferralsSortedForOPS", (database, args) =>
            {
                DataTable referrals = DataSetDataStore.Select(database, "VisitReferral", "VisitUid = {0}", Argument(args, "@guid"));
                DataTable providers = database.Tables["Provider"];
                var referred = referrals.Rows.Cast<DataRow>()
                    .OrderBy(r => r.Table.Columns.Contains("DisplayOrder") ? r["DisplayOrder"] : 0)
                    .Select(r => providers == null ? null : DataRows.Find(providers, r["ProviderUid"], false))
                    .Where(p => p != null);
                providers = providers == null ? new DataTable("Provider") : DataRows.CopyRows(providers, referred);
                DataSet result = new DataSet();
                result.Tables.Add(providers);
                return result;
            });
            // @patientUid, @visitUid: when each education form was last printed for the patient in
            // another visit (@providerUid does not narrow it).
            server.Database.RegisterNamedFetch("LoadEduFormInformationPrintedDate", (database, args) =>
            {
                object patientUid = Argument(args, "@patientUid");
                object visitUid = Argument(args, "@visitUid");
                DataTable printed = new DataTable("EduFormInformationPrintedDate");
                printed.Columns.Add("EduFormUid", typeof(Guid));
                printed.Columns.Add("LastPrintedDate", typeof(DateTime));
                var visits = DataSetDataStore.Select(database, "Visit", "PatientUid = {0}", patientUid).Rows.Cast<DataRow>()
                    .Select(v => v["VisitUid"]).Where(v => !v.Equals(visitUid)).ToList();
                var lastPrints = DataSetDataStore.Select(database, "VisitEduForm", null).Rows.Cast<DataRow>()
                    .Where(f => visits.Contains(f["VisitUid"]) && f.Table.Columns.Contains("PrintedDate") && f["PrintedDate"] != DBNull.Value)
                    .GroupBy(f => f["EduFormUid"])
                    .Select(g => new { EduFormUid = g.Key, LastPrintedDate = g.Max(f => (DateTime)f["PrintedDate"]) });
                foreach (var lastPrint in lastPrints)
                {
                    printed.Rows.Add(lastPrint.EduFormUid, lastPrint.LastPrintedDate);
                }
                DataSet result = new DataSet();
                result.Tables.Add(printed);
                return result;
            });
        }

        /// <summary>The value after the parameter's name in a named fetch's arguments (name, value, name, value, ...).</summary>
        private static object Argument(object[] args, string name)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (string.Equals(args[i] as string, name, StringComparison.OrdinalIgnoreCase))
                {
                    return args[i + 1];
                }
            }
            throw new ArgumentException("The named fetch has no parameter " + name + ".");
        }
    }
}
