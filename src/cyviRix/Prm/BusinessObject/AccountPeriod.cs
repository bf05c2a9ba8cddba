using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A period of an account, with its eligibility.
    /// </summary>
    public class AccountPeriod : EntityObject
    {
        /// <summary>
        /// The period's uid.
        /// </summary>
        public Guid AccountPeriodUid
        {
            get { return GetColumnValue<Guid>("AccountPeriodUid"); }
        }

        /// <summary>
        /// The account.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
            set { SetColumnValue("AccountUid", value); }
        }

        /// <summary>
        /// The first day of the period.
        /// </summary>
        public DateTime StartDate
        {
            get { return GetColumnValue<DateTime>("StartDate"); }
            set { SetColumnValue("StartDate", value); }
        }

        /// <summary>
        /// The last day of the period (open when empty).
        /// </summary>
        public DateTime? EndDate
        {
            get { return GetColumnValue<DateTime?>("EndDate"); }
            set { SetColumnValue("EndDate", value); }
        }
    }
}
