using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The ledger totals of a patient over all the patient's accounts.
    /// </summary>
    [EntityTable("AR_ViewPatientAggregate", PrimaryKey = "PersonUid")]
    public class AR_ViewPatientAggregate : EntityObject
    {
    }
}
