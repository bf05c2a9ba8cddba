using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A procedure the practice charges for (keyed by ProcedureUid).
    /// </summary>
    public class ListProcedure : EntityObject
    {
        /// <summary>
        /// The procedure code (CPT, HCPCS, ...).
        /// </summary>
        public string Code
        {
            get { return GetColumnValue<string>("Code"); }
        }
    }
}
