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
    }
}
