// Stand-in for the product's application server: the stored procedures the classic desktop's
// panels read, computed from the stand-in's own tables.
using System;
using System.Data;
using System.Linq;
using Neo.Core;

namespace ApplicationServerStandIn
{
    /// <summary>The desktop panels' named fetches.</summary>
    public static class DesktopTasks
    {
        public static void Register(TaskServer server)
        {
            server.Database.RegisterNamedFetch("LoadExternalPatients", LoadExternalPatients);
        }

        /// <summary>
        /// No arguments. Every stay of a patient at another site (HospitalRound), latest admission
        /// first, with the patient's name (Person: last name, first name) and the site's name
        /// (ServiceSite), as the view ViewHospitalRound gives them.
        /// </summary>
        private static DataSet LoadExternalPatients(DataSet data, object[] args)
        {
            DataTable view = new DataTable("ViewHospitalRound");
            view.Columns.Add("HospitalRoundUid", typeof(Guid));
            view.Columns.Add("PatientUid", typeof(Guid));
            view.Columns.Add("PatientName", typeof(string));
            view.Columns.Add("ServiceSiteUid", typeof(Guid));
            view.Columns.Add("ServiceSiteName", typeof(string));
            view.Columns.Add("AdmitDate", typeof(DateTime));
            view.Columns.Add("DischargeDate", typeof(DateTime));
            view.Columns.Add("Location", typeof(string));
            view.Columns.Add("Notes", typeof(string));
            DataTable rounds = data.Tables["HospitalRound"];
            if (rounds != null)
            {
                foreach (DataRow round in rounds.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).OrderByDescending(r => r["AdmitDate"]))
                {
                    DataRow person = Row(data, "Person", "PersonUid = {0}", round["PatientUid"]);
                    DataRow site = Row(data, "ServiceSite", "ServiceSiteUid = {0}", round["ServiceSiteUid"]);
                    view.Rows.Add(round["HospitalRoundUid"], round["PatientUid"], person == null ? null : person["LastName"] + ", " + person["FirstName"],
                        round["ServiceSiteUid"], site == null ? null : site["Name"], round["AdmitDate"], round["DischargeDate"], round["Location"], round["Notes"]);
                }
            }
            DataSet result = new DataSet();
            result.Tables.Add(view);
            return result;
        }

        private static DataRow Row(DataSet data, string table, string qualifier, object key)
        {
            return key == DBNull.Value ? null : DataSetDataStore.Select(data, table, qualifier, key).Rows.Cast<DataRow>().FirstOrDefault();
        }
    }
}
