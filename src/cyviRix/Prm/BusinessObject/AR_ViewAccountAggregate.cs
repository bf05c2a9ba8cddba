using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The ledger totals of an account.
    /// </summary>
    [EntityTable("AR_ViewAccountAggregate", PrimaryKey = "AccountUid")]
    public class AR_ViewAccountAggregate : EntityObject
    {
    }
}
