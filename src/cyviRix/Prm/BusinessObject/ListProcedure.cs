using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A procedure (CPT/HCPCS or practice code) that can be done on a visit.
    /// </summary>
    public class ListProcedure : EntityObject
    {
        /// <summary>
        /// The procedure's uid.
        /// </summary>
        public Guid ProcedureUid
        {
            get { return GetColumnValue<Guid>("ProcedureUid"); }
        }

        /// <summary>
        /// The procedure code.
        /// </summary>
        public string Code
        {
            get { return GetColumnValue<string>("Code"); }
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
