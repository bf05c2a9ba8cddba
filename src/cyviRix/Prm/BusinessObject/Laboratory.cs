using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A laboratory.
    /// </summary>
    public class Laboratory : EntityObject
    {
        /// <summary>
        /// The laboratory's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
