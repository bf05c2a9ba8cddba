using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A stay of a patient at another service site (hospital, nursing home) that the practice follows.
    /// </summary>
    public class HospitalRound : EntityObject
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
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The service site the patient stays at.
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
            set { SetColumnValue("ServiceSiteUid", value); }
        }

        /// <summary>
        /// When the patient was admitted.
        /// </summary>
        public DateTime AdmitDate
        {
            get { return GetColumnValue<DateTime>("AdmitDate"); }
            set { SetColumnValue("AdmitDate", value); }
        }

        /// <summary>
        /// When the patient was discharged.
        /// </summary>
        public DateTime DischargeDate
        {
            get { return GetColumnValue<DateTime>("DischargeDate"); }
            set { SetColumnValue("DischargeDate", value); }
        }

        /// <summary>
        /// Where at the site the patient is (room, ward).
        /// </summary>
        public string Location
        {
            get { return GetColumnValue<string>("Location"); }
            set { SetColumnValue("Location", value); }
        }

        /// <summary>
        /// Notes on the stay.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
            set { SetColumnValue("Notes", value); }
        }
    }
}
