using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A vaccine funding source.
    /// </summary>
    public class MedicationFundingSource : EntityObject
    {
        /// <summary>
        /// The funding source.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
