using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A financial center charges post to (keyed by FinancialCenterUid).
    /// </summary>
    public class ListFinancialCenter : EntityObject
    {
        /// <summary>
        /// The center's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
