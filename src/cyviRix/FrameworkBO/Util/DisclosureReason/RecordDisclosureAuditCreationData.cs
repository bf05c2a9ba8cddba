/*
 * Holds the facts of one disclosure, which RecordDisclosureAuditCreator.CreateAudit copies onto an
 * audit row. The constructor fixes the user, and the user cannot change afterwards. Callers set
 * every other field freely, and any Guid left unset stays Guid.Empty.
 */
using System;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>A disclosure of a patient's records, to be recorded in the disclosure audit by the user who made it.</summary>
    [Serializable]
    public class RecordDisclosureAuditCreationData
    {
        public RecordDisclosureAuditCreationData(Guid userUid, string userName)
        {
            UserUid = userUid;
            UserName = userName;
        }

        public Guid UserUid { get; private set; }

        public string UserName { get; private set; }

        public Guid PatientUid { get; set; }

        public string DisclosedTo { get; set; }

        public string DisclosureReason { get; set; }

        public string DocumentName { get; set; }

        /// <summary>
        /// The audit row stores this as its integer value, and the same goes for the type,
        /// recipient type and portal fields below.
        /// </summary>
        public RecordDisclosureAuditBase.DisclosureMethods DisclosureMethod { get; set; }

        public RecordDisclosureAuditBase.DisclosureTypes DisclosureType { get; set; }

        public Guid DisclosureRecipientUid { get; set; }

        public string DisclosedToDescription { get; set; }

        public string DisclosureDescription { get; set; }

        public string DisclosedBy { get; set; }

        public RecordDisclosureAuditBase.RecipientTypes RecipientType { get; set; }

        public RecordDisclosureAuditBase.IsPortals IsPortal { get; set; }
    }
}
