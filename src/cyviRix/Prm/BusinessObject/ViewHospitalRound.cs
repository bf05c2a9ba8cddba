using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An external patient as the desktop list shows it: the stay with the patient's and the site's names.
    /// </summary>
    [EntityTable("ViewHospitalRound", PrimaryKey = "HospitalRoundUid")]
    public class ViewHospitalRound : EntityObject
    {
        /// <summary>
        /// The stay.
        /// </summary>
        public Guid HospitalRoundUid
        {
            get { return GetColumnValue<Guid>("HospitalRoundUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public string PatientName
        {
            get { return GetColumnValue<string>("PatientName"); }
        }

        /// <summary>
        /// The service site.
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
        }

        /// <summary>
        /// The service site's name.
        /// </summary>
        public string ServiceSiteName
        {
            get { return GetColumnValue<string>("ServiceSiteName"); }
        }

        /// <summary>
        /// When the patient was admitted.
        /// </summary>
        public DateTime AdmitDate
        {
            get { return GetColumnValue<DateTime>("AdmitDate"); }
        }

        /// <summary>
        /// When the patient was discharged.
        /// </summary>
        public DateTime DischargeDate
        {
            get { return GetColumnValue<DateTime>("DischargeDate"); }
        }

        /// <summary>
        /// Where at the site the patient is.
        /// </summary>
        public string Location
        {
            get { return GetColumnValue<string>("Location"); }
        }

        /// <summary>
        /// Notes on the stay.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
        }
    }
}
