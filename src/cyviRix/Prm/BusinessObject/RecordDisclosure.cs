using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A disclosure of a patient's records: who disclosed what, to whom, how and why.
    /// </summary>
    public class RecordDisclosure : EntityObject
    {
        /// <summary>
        /// The disclosure's uid.
        /// </summary>
        public Guid RecordDisclosureUid
        {
            get { return GetColumnValue<Guid>("RecordDisclosureUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The visit whose records were disclosed (Guid.Empty: none in particular).
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
            set { SetColumnValue("VisitUid", value); }
        }

        /// <summary>
        /// The recipient's name.
        /// </summary>
        public string DisclosedTo
        {
            get { return GetColumnValue<string>("DisclosedTo"); }
            set { SetColumnValue("DisclosedTo", value); }
        }

        /// <summary>
        /// Why.
        /// </summary>
        public string Reason
        {
            get { return GetColumnValue<string>("Reason"); }
            set { SetColumnValue("Reason", value); }
        }

        /// <summary>
        /// The workstation it was done on.
        /// </summary>
        public string Workstation
        {
            get { return GetColumnValue<string>("Workstation"); }
            set { SetColumnValue("Workstation", value); }
        }

        /// <summary>
        /// When.
        /// </summary>
        public DateTime Date
        {
            get { return GetColumnValue<DateTime>("Date"); }
            set { SetColumnValue("Date", value); }
        }

        /// <summary>
        /// The user who made the disclosure.
        /// </summary>
        public Guid CreatedByUid
        {
            get { return GetColumnValue<Guid>("CreatedByUid"); }
            set { SetColumnValue("CreatedByUid", value); }
        }

        /// <summary>
        /// The name of who disclosed.
        /// </summary>
        public string DisclosedBy
        {
            get { return GetColumnValue<string>("DisclosedBy"); }
            set { SetColumnValue("DisclosedBy", value); }
        }

        /// <summary>
        /// How (see RecordDisclosureAuditBase.DisclosureMethods).
        /// </summary>
        public int DisclosureMethod
        {
            get { return GetColumnValue<int>("DisclosureMethod"); }
            set { SetColumnValue("DisclosureMethod", value); }
        }

        /// <summary>
        /// What (see RecordDisclosureAuditBase.DisclosureTypes).
        /// </summary>
        public int DisclosureType
        {
            get { return GetColumnValue<int>("DisclosureType"); }
            set { SetColumnValue("DisclosureType", value); }
        }

        /// <summary>
        /// To what kind of recipient (see RecordDisclosureAuditBase.RecipientTypes).
        /// </summary>
        public int RecipientType
        {
            get { return GetColumnValue<int>("RecipientType"); }
            set { SetColumnValue("RecipientType", value); }
        }

        /// <summary>
        /// Through the portal or not (see RecordDisclosureAuditBase.IsPortals).
        /// </summary>
        public int IsPortal
        {
            get { return GetColumnValue<int>("IsPortal"); }
            set { SetColumnValue("IsPortal", value); }
        }

        /// <summary>
        /// Why (a disclosure reason from the list), when one was chosen.
        /// </summary>
        public Guid DisclosureReasonUid
        {
            get { return GetColumnValue<Guid>("DisclosureReasonUid"); }
            set { SetColumnValue("DisclosureReasonUid", value); }
        }

        /// <summary>
        /// The recipient.
        /// </summary>
        public Guid DisclosureRecipientUid
        {
            get { return GetColumnValue<Guid>("DisclosureRecipientUid"); }
            set { SetColumnValue("DisclosureRecipientUid", value); }
        }

        /// <summary>
        /// The recipient as described.
        /// </summary>
        public string DisclosedToDescription
        {
            get { return GetColumnValue<string>("DisclosedToDescription"); }
            set { SetColumnValue("DisclosedToDescription", value); }
        }

        /// <summary>
        /// What was disclosed.
        /// </summary>
        public string DisclosureDescription
        {
            get { return GetColumnValue<string>("DisclosureDescription"); }
            set { SetColumnValue("DisclosureDescription", value); }
        }

        /// <summary>
        /// The document disclosed.
        /// </summary>
        public string DocumentName
        {
            get { return GetColumnValue<string>("DocumentName"); }
            set { SetColumnValue("DocumentName", value); }
        }
    }
}
