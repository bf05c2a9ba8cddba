using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A dosage or quantity unit.
    /// </summary>
    public class ListMedicationUnit : EntityObject
    {
        /// <summary>
        /// The unit's code.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The unit as written on prescriptions.
        /// </summary>
        public string PrescriptionText
        {
            get { return GetColumnValue<string>("PrescriptionText"); }
        }
    }
}
