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

        /// <summary>
        /// The visit.
        /// </summary>
        public Visit Visit
        {
            get { return GetRelatedObject<Visit>("VisitUid"); }
        }

        /// <summary>
        /// The service's name as ordered.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The organization the service is billed under.
        /// </summary>
        public Guid OrganizationUid
        {
            get { return GetColumnValue<Guid>("OrganizationUid"); }
            set { SetColumnValue("OrganizationUid", value); }
        }

        /// <summary>
        /// Who added the service.
        /// </summary>
        public Guid CreatedByUid
        {
            get { return GetColumnValue<Guid>("CreatedByUid"); }
            set { SetColumnValue("CreatedByUid", value); }
        }

        /// <summary>
        /// True once the service was taken off the visit.
        /// </summary>
        public bool IsDeleted
        {
            get { return GetColumnValue<bool>("IsDeleted"); }
            set { SetColumnValue("IsDeleted", value); }
        }

        /// <summary>
        /// Login of who took the service off the visit.
        /// </summary>
        public string DeletedBy
        {
            get { return GetColumnValue<string>("DeletedBy"); }
            set { SetColumnValue("DeletedBy", value); }
        }

        /// <summary>
        /// Who took the service off the visit.
        /// </summary>
        public Guid DeletedByUid
        {
            get { return GetColumnValue<Guid>("DeletedByUid"); }
            set { SetColumnValue("DeletedByUid", value); }
        }

        /// <summary>
        /// True for a service performed and not negated.
        /// </summary>
        public bool IsCompleted
        {
            get { return GetColumnValue<bool>("IsCompleted"); }
            set { SetColumnValue("IsCompleted", value); }
        }

        /// <summary>
        /// The lab orders of the service.
        /// </summary>
        public IEntityObjectList<ObservationOrder> ObservationOrderVisitProcedure
        {
            get { return GetRelatedObjects<ObservationOrder>("VisitProcedureUid"); }
        }

        /// <summary>
        /// Adds a service of <paramref name="procedure"/> named <paramref name="name"/> to the
        /// visit, in the visit's context, billed under <paramref name="organizationUid"/>.
        /// </summary>
        public static VisitProcedure Create(Visit visit, ListProcedure procedure, string name, string modifiers, bool autoLinkDxCpt, bool isPerformed,
            Guid organizationUid, Guid orderingProviderUid, Guid performingProviderUid, Guid userUid, string loginName)
        {
            VisitProcedure visitProcedure = visit.Context.CreateObject<VisitProcedure>();
            visitProcedure.VisitUid = visit.VisitUid;
            visitProcedure.ProcedureUid = procedure.ProcedureUid;
            visitProcedure.Name = name;
            visitProcedure.IsPerformed = isPerformed;
            visitProcedure.OrganizationUid = organizationUid;
            visitProcedure.CreatedByUid = userUid;
            return visitProcedure;
        }

        /// <summary>
        /// Sets <see cref="IsCompleted"/>: performed and not negated.
        /// </summary>
        public void UpdateCompleted()
        {
            IsCompleted = IsPerformed && NegationReasonUid == Guid.Empty;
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
