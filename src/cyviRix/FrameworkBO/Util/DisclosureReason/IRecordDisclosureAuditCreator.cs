using Neo.Core;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>Records disclosures of patients' records.</summary>
    public interface IRecordDisclosureAuditCreator
    {
        /// <summary>Adds the disclosure's audit record to the context; it is stored when the context is saved.</summary>
        void CreateAudit(ObjectContext objectContext, RecordDisclosureAuditCreationData disclosureData);
    }
}
