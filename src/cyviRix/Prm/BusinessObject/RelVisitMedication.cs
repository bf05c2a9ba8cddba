using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A medication ordered or given in a visit.
    /// </summary>
    public class RelVisitMedication : EntityObject
    {
        public Guid RelVisitMedicationUid
        {
            get { return GetColumnValue<Guid>("RelVisitMedicationUid"); }
        }

        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        public string MedicationName
        {
            get { return GetColumnValue<string>("MedicationName"); }
        }

        /// <summary>
        /// The directions for the patient.
        /// </summary>
        public string Sig
        {
            get { return GetColumnValue<string>("Sig"); }
        }

        public string Quantity
        {
            get { return GetColumnValue<string>("Quantity"); }
        }

        public int Refills
        {
            get { return GetColumnValue<int>("Refills"); }
        }

        /// <summary>
        /// True once the prescriber has finished the prescription.
        /// </summary>
        public bool ReadyToPrescribe
        {
            get { return GetColumnValue<bool>("ReadyToPrescribe"); }
        }

        /// <summary>
        /// True when the prescription is to be sent to the pharmacy electronically.
        /// </summary>
        public bool EPrescribe
        {
            get { return GetColumnValue<bool>("EPrescribe"); }
        }

        public bool IsDelete
        {
            get { return GetColumnValue<bool>("IsDelete"); }
        }

        /// <summary>
        /// True once the prescription was printed or sent.
        /// </summary>
        public bool Prescribed
        {
            get { return GetColumnValue<bool>("Prescribed"); }
            set { SetColumnValue("Prescribed", value); }
        }

        public bool Administered
        {
            get { return GetColumnValue<bool>("Administered"); }
        }

        /// <summary>
        /// True when the medication was given in the office rather than prescribed.
        /// </summary>
        public bool IsAdministered()
        {
            return Administered;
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
