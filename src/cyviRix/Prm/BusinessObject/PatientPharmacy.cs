using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy a patient uses, in the patient's order.
    /// </summary>
    public class PatientPharmacy : EntityObject
    {
        /// <summary>
        /// The entry's uid.
        /// </summary>
        public Guid PatientPharmacyUid
        {
            get { return GetColumnValue<Guid>("PatientPharmacyUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The pharmacy.
        /// </summary>
        public Guid PharmacyUid
        {
            get { return GetColumnValue<Guid>("PharmacyUid"); }
            set { SetColumnValue("PharmacyUid", value); }
        }

        /// <summary>
        /// The pharmacy.
        /// </summary>
        public ListPharmacy Pharmacy
        {
            get { return GetRelatedObject<ListPharmacy>("PharmacyUid"); }
        }

        /// <summary>
        /// The place among the patient's pharmacies (1 first).
        /// </summary>
        public int DisplayOrder
        {
            get { return GetColumnValue<int>("DisplayOrder"); }
            set { SetColumnValue("DisplayOrder", value); }
        }
    }
}
