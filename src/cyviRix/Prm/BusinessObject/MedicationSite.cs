using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A body site a medication is given at.
    /// </summary>
    public class MedicationSite : EntityObject
    {
        /// <summary>
        /// The site.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
