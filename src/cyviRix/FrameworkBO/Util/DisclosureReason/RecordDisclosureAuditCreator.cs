/*
 * Copies a RecordDisclosureAuditCreationData field by field onto a RecordDisclosure newly created
 * in the caller's context, and returns it unsaved. Enum fields are stored as their integer values.
 * Nothing is checked, so null strings and Guid.Empty values pass through unchanged.
 */
using System;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>Records disclosures of patients' records as rows of the disclosure audit.</summary>
    public class RecordDisclosureAuditCreator : IRecordDisclosureAuditCreator
    {
        /// <summary>Adds the disclosure's audit row, made now on this workstation, to the context; the caller saves it.</summary>
        public RecordDisclosure CreateAudit(ObjectContext context, RecordDisclosureAuditCreationData data)
        {
            RecordDisclosure audit = context.CreateObject<RecordDisclosure>();
            audit.PatientUid = data.PatientUid;
            audit.DisclosedTo = data.DisclosedTo;
            audit.Reason = data.DisclosureReason;
            audit.Workstation = Environment.MachineName;
            // This is the local time of the machine running the call, taken when the call runs.
            audit.Date = DateTime.Now;
            audit.CreatedByUid = data.UserUid;
            audit.DisclosedBy = data.DisclosedBy;
            audit.DisclosureMethod = (int)data.DisclosureMethod;
            audit.DisclosureType = (int)data.DisclosureType;
            audit.RecipientType = (int)data.RecipientType;
            audit.IsPortal = (int)data.IsPortal;
            audit.DisclosureRecipientUid = data.DisclosureRecipientUid;
            audit.DisclosedToDescription = data.DisclosedToDescription;
            audit.DisclosureDescription = data.DisclosureDescription;
            audit.DocumentName = data.DocumentName;
            // Only the PRM subclass carries a visit uid and a reason uid. For any other data,
            // those columns keep whatever value the new object starts with.
            PRMRecordDisclosureAuditCreationData prmData = data as PRMRecordDisclosureAuditCreationData;
            if (prmData != null)
            {
                audit.VisitUid = prmData.VisitUid;
                audit.DisclosureReasonUid = prmData.DisclosureReasonUid;
            }
            return audit;
        }
    }
}
