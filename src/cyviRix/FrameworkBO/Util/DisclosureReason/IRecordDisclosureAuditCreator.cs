using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>Records disclosures of patients' records in the disclosure audit.</summary>
    public interface IRecordDisclosureAuditCreator
    {
        /// <summary>Adds the disclosure's audit row to the context; the caller saves it.</summary>
        RecordDisclosure CreateAudit(ObjectContext context, RecordDisclosureAuditCreationData data);
    }
}
