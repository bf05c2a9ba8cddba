using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A medication prescribed on a visit.
    /// </summary>
    public class RelVisitMedication : EntityObject
    {
        /// <summary>
        /// The visit medication's uid.
        /// </summary>
        public Guid RelVisitMedicationUid
        {
            get { return GetColumnValue<Guid>("RelVisitMedicationUid"); }
        }

        /// <summary>
        /// The prescription (SIG) written.
        /// </summary>
        public Guid MedicationSIGUid
        {
            get { return GetColumnValue<Guid>("MedicationSIGUid"); }
            set { SetColumnValue("MedicationSIGUid", value); }
        }
    }
}
