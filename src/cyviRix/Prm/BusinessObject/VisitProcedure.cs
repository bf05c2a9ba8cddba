using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A procedure done at a visit, with the document plan (DPN) chosen for it.
    /// </summary>
    public class VisitProcedure : EntityObject
    {
        /// <summary>
        /// The procedure's uid.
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
        /// The visit.
        /// </summary>
        public Visit Visit
        {
            get { return GetRelatedObject<Visit>("VisitUid"); }
        }

        /// <summary>
        /// The document plan group the procedure follows.
        /// </summary>
        public Guid DpnGroupUid
        {
            get { return GetColumnValue<Guid>("DpnGroupUid"); }
            set { SetColumnValue("DpnGroupUid", value); }
        }

        /// <summary>
        /// The document plan's choices, as XML (Node elements by RelDpnGroupDpnNodeUid, each choice a child with a FindUid).
        /// </summary>
        public string DpnXml
        {
            get { return GetColumnValue<string>("DpnXml"); }
            set { SetColumnValue("DpnXml", value); }
        }

        /// <summary>
        /// The order actions run for the procedure.
        /// </summary>
        public IEntityObjectList<VisitProcedureOrderAction> VisitProcedureOrderActionVisitProcedure
        {
            get { return GetRelatedObjects<VisitProcedureOrderAction>("VisitProcedureUid"); }
        }
    }
}
