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
    }
}
