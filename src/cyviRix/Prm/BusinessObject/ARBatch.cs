using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A batch of charges and payments posted together.
    /// </summary>
    public class ARBatch : EntityObject
    {
        public Guid ARBatchUid
        {
            get { return GetColumnValue<Guid>("ARBatchUid"); }
        }

        public Guid FinancialCenterUid
        {
            get { return GetColumnValue<Guid>("FinancialCenterUid"); }
        }

        /// <summary>
        /// The user whose new superbill procedures go into the batch.
        /// </summary>
        public Guid UserUid
        {
            get { return GetColumnValue<Guid>("UserUid"); }
        }

        /// <summary>
        /// True when new superbill procedures are put into the batch without asking.
        /// </summary>
        public bool AutoAssign
        {
            get { return GetColumnValue<bool>("AutoAssign"); }
        }

        public bool IsClosed
        {
            get { return GetColumnValue<bool>("IsClosed"); }
        }
    }
}
