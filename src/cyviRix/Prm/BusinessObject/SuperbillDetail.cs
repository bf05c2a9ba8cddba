using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A charged procedure of a superbill, with its fee.
    /// </summary>
    public class SuperbillDetail : EntityObject
    {
        public Guid SuperbillUid
        {
            get { return GetColumnValue<Guid>("SuperbillUid"); }
        }

        public string ProcedureCode
        {
            get { return GetColumnValue<string>("ProcedureCode"); }
        }

        public string Description
        {
            get { return GetColumnValue<string>("Description"); }
        }

        public int Units
        {
            get { return GetColumnValue<int>("Units"); }
        }

        /// <summary>
        /// The fee of one unit.
        /// </summary>
        public decimal Fee
        {
            get { return GetColumnValue<decimal>("Fee"); }
        }
    }
}
