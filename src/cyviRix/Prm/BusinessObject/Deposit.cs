using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A deposit: a batch of payments posted together.
    /// </summary>
    public class Deposit : EntityObject
    {
        /// <summary>
        /// The deposit's description (batch name).
        /// </summary>
        public string Description
        {
            get { return GetColumnValue<string>("Description"); }
        }

        /// <summary>
        /// The day of the deposit.
        /// </summary>
        public DateTime DepositDate
        {
            get { return GetColumnValue<DateTime>("DepositDate"); }
        }

        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// True for the copay taken at the appointment.
        /// </summary>
        public bool IsCopay
        {
            get { return GetColumnValue<bool>("IsCopay"); }
        }

        /// <summary>
        /// Where the copay was taken: "Account" or "Visit".
        /// </summary>
        public string CopayLevel
        {
            get { return GetColumnValue<string>("CopayLevel"); }
        }

        public decimal? Amount
        {
            get { return GetColumnValue<decimal?>("Amount"); }
        }

        /// <summary>
        /// The amount with its sign turned, as the patient paid it.
        /// </summary>
        public decimal? AmountInverse
        {
            get { return -Amount; }
        }
    }
}
