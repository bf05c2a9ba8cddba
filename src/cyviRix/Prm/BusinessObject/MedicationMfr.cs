using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A medication (vaccine) manufacturer.
    /// </summary>
    public class MedicationMfr : EntityObject
    {
        /// <summary>
        /// The manufacturer.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
