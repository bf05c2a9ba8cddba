using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A problem (disease) of the problem list.
    /// </summary>
    public class Disease : EntityObject
    {
        /// <summary>
        /// The problem.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
