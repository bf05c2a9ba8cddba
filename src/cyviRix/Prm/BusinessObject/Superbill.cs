using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The charges of a visit, line by line, until they are posted.
    /// </summary>
    public class Superbill : EntityObject
    {
        public Guid SuperbillUid
        {
            get { return GetColumnValue<Guid>("SuperbillUid"); }
        }

        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The AR batch the superbill is posted in; Guid.Empty while it is in none.
        /// </summary>
        public Guid ARBatchUid
        {
            get { return GetColumnValue<Guid>("ARBatchUid"); }
            set { SetColumnValue("ARBatchUid", value); }
        }

        public IEntityObjectList<SuperbillDetail> SuperbillDetailSuperbill
        {
            get { return GetRelatedObjects<SuperbillDetail>("SuperbillUid"); }
        }
    }
}
