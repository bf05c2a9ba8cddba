using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>A disclosure made by the logged-in user from a visit.</summary>
    public class PRMRecordDisclosureAuditCreationData : RecordDisclosureAuditCreationData
    {
        public PRMRecordDisclosureAuditCreationData()
            : base(PrmApplication.RuntimeContext.CurrentUserGuid, PrmApplication.ApplicationContext.CurrentUser.Name)
        {
        }

        public Guid VisitUid { get; set; }

        public Guid DisclosureReasonUid { get; set; }

        /// <summary>Names the patient the record was given to (the patient).</summary>
        public void FillInDisclosureDescription(Person person)
        {
            DisclosedTo = person.FullName;
            DisclosureDescription = string.Format("Patient: {0}  DOB: {1}  Document: {2}", person.FullName,
                person.Birthdate.HasValue ? person.Birthdate.Value.ToShortDateString() : "", DocumentName);
        }
    }
}
