using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The primary insurance of an account, with its downloaded eRx lists.
    /// </summary>
    [EntityTable("ViewPrimaryInsurance", PrimaryKey = "AccountUid")]
    public class ViewPrimaryInsurance : EntityObject
    {
        /// <summary>
        /// The copay list of the insurance's formulary; Guid.Empty when none.
        /// </summary>
        public Guid FormularyCopayOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCopayOrgUid"); }
        }

        /// <summary>
        /// When the Rx benefits of the insurance were last downloaded.
        /// </summary>
        public DateTime LastSucceedRXBenefitsDownloadedDate
        {
            get { return GetColumnValue<DateTime>("LastSucceedRXBenefitsDownloadedDate"); }
        }

        /// <summary>
        /// When the Rx benefits of the insurance were last downloaded; null when never.
        /// </summary>
        public DateTime? LastSucceedRXBenefitsDownloadedDateNull
        {
            get { return GetColumnValue<DateTime?>("LastSucceedRXBenefitsDownloadedDate"); }
        }

        /// <summary>
        /// When the patient's medication history was last downloaded.
        /// </summary>
        public DateTime LastSucceedeMedHXDownloadedDate
        {
            get { return GetColumnValue<DateTime>("LastSucceedeMedHXDownloadedDate"); }
        }

        /// <summary>
        /// When the patient's medication history was last downloaded; null when never.
        /// </summary>
        public DateTime? LastSucceedeMedHXDownloadedDateNull
        {
            get { return GetColumnValue<DateTime?>("LastSucceedeMedHXDownloadedDate"); }
        }

        /// <summary>
        /// The account.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
        }

        /// <summary>
        /// The patient the account bills.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The insurer.
        /// </summary>
        public string InsuranceCarrierName
        {
            get { return GetColumnValue<string>("InsuranceCarrierName"); }
        }

        /// <summary>
        /// The plan.
        /// </summary>
        public string InsurancePlanName
        {
            get { return GetColumnValue<string>("InsurancePlanName"); }
        }
    }
}
