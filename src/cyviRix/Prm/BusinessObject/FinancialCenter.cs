using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A unit of the practice its charges are booked to.
    /// </summary>
    public class FinancialCenter : EntityObject
    {
        public Guid FinancialCenterUid
        {
            get { return GetColumnValue<Guid>("FinancialCenterUid"); }
        }
    }
}
