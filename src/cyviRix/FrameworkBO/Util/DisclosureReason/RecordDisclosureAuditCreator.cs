using System;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>Records disclosures as RecordDisclosureAudit rows.</summary>
    public class RecordDisclosureAuditCreator : IRecordDisclosureAuditCreator
    {
        public void CreateAudit(ObjectContext objectContext, RecordDisclosureAuditCreationData disclosureData)
        {
            RecordDisclosureAuditBase audit = objectContext.CreateObject<RecordDisclosureAuditBase>();
            audit.PatientUid = disclosureData.PatientUid;
            audit.DocumentName = disclosureData.DocumentName;
            audit.DisclosedTo = disclosureData.DisclosedTo;
            audit.DisclosedByUid = disclosureData.UserUid;
            audit.DisclosureDate = DateTime.Now;
            PRMRecordDisclosureAuditCreationData prmData = disclosureData as PRMRecordDisclosureAuditCreationData;
            if (prmData != null)
            {
                audit.VisitUid = prmData.VisitUid;
                audit.DisclosureType = prmData.DisclosureType;
                audit.DisclosureMethod = prmData.DisclosureMethod;
                audit.DisclosureReasonUid = prmData.DisclosureReasonUid;
                audit.DisclosureDescription = prmData.DisclosureDescription;
            }
        }
    }
}
