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
        }

        /// <summary>
        /// The prescription (SIG) written.
        /// </summary>
        public MedicationSIG MedicationSIG
        {
            get { return GetRelatedObject<MedicationSIG>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The sequential number printed on the prescription.
        /// </summary>
        public int FulfillmentSequentialNumber
        {
            get { return GetColumnValue<int>("FulfillmentSequentialNumber"); }
        }

        /// <summary>
        /// The sequential number printed on the prescription; null when none was printed.
        /// </summary>
        public int? FulfillmentSequentialNumberNull
        {
            get { return GetColumnValue<int?>("FulfillmentSequentialNumber"); }
        }
    }
}
