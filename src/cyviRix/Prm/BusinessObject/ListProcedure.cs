using System;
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

        /// <summary>
        /// The procedure's uid.
        /// </summary>
        public Guid ProcedureUid
        {
            get { return GetColumnValue<Guid>("ProcedureUid"); }
        }

        /// <summary>
        /// The short description.
        /// </summary>
        public string ShortDescription
        {
            get { return GetColumnValue<string>("ShortDescription"); }
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
