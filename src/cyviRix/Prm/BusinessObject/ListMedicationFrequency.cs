using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A dosage frequency.
    /// </summary>
    public class ListMedicationFrequency : EntityObject
    {
        /// <summary>
        /// The frequency's code.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The frequency as the patient instructions say it.
        /// </summary>
        public string PatientInstructions
        {
            get { return GetColumnValue<string>("PatientInstructions"); }
        }
    }
}
