using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A formulary identifier of a formulary vendor.
    /// </summary>
    public class ListFormularyIdentifier : EntityObject
    {
        /// <summary>
        /// The identifier.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
