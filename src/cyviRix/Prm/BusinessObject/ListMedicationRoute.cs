using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A route of administration.
    /// </summary>
    public class ListMedicationRoute : EntityObject
    {
        /// <summary>
        /// The route's code.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The route as the patient instructions say it.
        /// </summary>
        public string PatientInstructions
        {
            get { return GetColumnValue<string>("PatientInstructions"); }
        }
    }
}
