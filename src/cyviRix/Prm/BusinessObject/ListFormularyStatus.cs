using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A formulary status (non-formulary, on formulary, preferred level n, ...).
    /// </summary>
    public class ListFormularyStatus : EntityObject
    {
        /// <summary>
        /// The status name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The rank of the status, most preferred first.
        /// </summary>
        public int PreferredSort
        {
            get { return GetColumnValue<int>("PreferredSort"); }
        }
    }
}
