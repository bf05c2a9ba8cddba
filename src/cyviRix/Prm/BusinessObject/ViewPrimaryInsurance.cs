using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An account's primary insurance (a view over the account's insurances).
    /// </summary>
    [EntityTable("ViewPrimaryInsurance", PrimaryKey = "AccountUid")]
    public class ViewPrimaryInsurance : EntityObject
    {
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
