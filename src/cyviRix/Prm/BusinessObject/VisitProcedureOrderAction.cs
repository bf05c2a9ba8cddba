using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An order action of a document plan run for a visit procedure, with its outcome.
    /// </summary>
    public class VisitProcedureOrderAction : EntityObject
    {
        /// <summary>
        /// The action's uid.
        /// </summary>
        public Guid VisitProcedureOrderActionUid
        {
            get { return GetColumnValue<Guid>("VisitProcedureOrderActionUid"); }
        }

        /// <summary>
        /// The procedure.
        /// </summary>
        public Guid VisitProcedureUid
        {
            get { return GetColumnValue<Guid>("VisitProcedureUid"); }
            set { SetColumnValue("VisitProcedureUid", value); }
        }

        /// <summary>
        /// The plan's order action.
        /// </summary>
        public Guid RelDpnGroupOrderActionUid
        {
            get { return GetColumnValue<Guid>("RelDpnGroupOrderActionUid"); }
            set { SetColumnValue("RelDpnGroupOrderActionUid", value); }
        }

        /// <summary>
        /// The plan's order action.
        /// </summary>
        public RelDpnGroupOrderAction RelDpnGroupOrderAction
        {
            get { return GetRelatedObject<RelDpnGroupOrderAction>("RelDpnGroupOrderActionUid"); }
        }

        /// <summary>
        /// How the action ended.
        /// </summary>
        public FailureOrderActionType FailureOrderActionType
        {
            get { return GetColumnValue<FailureOrderActionType>("FailureOrderActionType"); }
            set { SetColumnValue("FailureOrderActionType", value); }
        }

        /// <summary>
        /// The action taken on failure.
        /// </summary>
        public Guid FailureOrderActionUid
        {
            get { return GetColumnValue<Guid>("FailureOrderActionUid"); }
            set { SetColumnValue("FailureOrderActionUid", value); }
        }

        /// <summary>
        /// What the action did, as XML (an OrderAction element with a child per value).
        /// </summary>
        public string OrderActionXml
        {
            get { return GetColumnValue<string>("OrderActionXml"); }
            set { SetColumnValue("OrderActionXml", value); }
        }
    }
}
