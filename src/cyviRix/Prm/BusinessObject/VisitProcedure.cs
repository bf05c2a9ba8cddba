using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A procedure done or ordered on a visit.
    /// </summary>
    public class VisitProcedure : EntityObject
    {
        /// <summary>
        /// The visit procedure's uid.
        /// </summary>
        public Guid VisitProcedureUid
        {
            get { return GetColumnValue<Guid>("VisitProcedureUid"); }
        }

        /// <summary>
        /// The visit.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
            set { SetColumnValue("VisitUid", value); }
        }

        /// <summary>
        /// The procedure.
        /// </summary>
        public Guid ProcedureUid
        {
            get { return GetColumnValue<Guid>("ProcedureUid"); }
            set { SetColumnValue("ProcedureUid", value); }
        }

        /// <summary>
        /// The procedure.
        /// </summary>
        public ListProcedure Procedure
        {
            get { return GetRelatedObject<ListProcedure>("ProcedureUid"); }
        }

        /// <summary>
        /// True for a service performed, false for one ordered.
        /// </summary>
        public bool IsPerformed
        {
            get { return GetColumnValue<bool>("IsPerformed"); }
            set { SetColumnValue("IsPerformed", value); }
        }

        /// <summary>
        /// Why the service was not done; Guid.Empty when it was.
        /// </summary>
        public Guid NegationReasonUid
        {
            get { return GetColumnValue<Guid>("NegationReasonUid"); }
            set { SetColumnValue("NegationReasonUid", value); }
        }

        /// <summary>
        /// Why the service was not done, or null.
        /// </summary>
        public ListNegationReason NegationReason
        {
            get { return GetRelatedObject<ListNegationReason>("NegationReasonUid"); }
        }
    }
}
