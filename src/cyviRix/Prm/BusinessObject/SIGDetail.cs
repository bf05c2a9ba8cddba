using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One dosing step of a prescription (dose, frequency, duration).
    /// </summary>
    public class SIGDetail : EntityObject
    {
        /// <summary>
        /// The prescription.
        /// </summary>
        public Guid MedicationSIGUid
        {
            get { return GetColumnValue<Guid>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The prescription.
        /// </summary>
        public MedicationSIG MedicationSIG
        {
            get { return GetRelatedObject<MedicationSIG>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The drug class of the step's drug.
        /// </summary>
        public int FDB_CLASSID
        {
            get { return GetColumnValue<int>("FDB_CLASSID"); }
        }

        /// <summary>
        /// The verb (take, apply, inject, ...).
        /// </summary>
        public string Direction
        {
            get { return GetColumnValue<string>("Direction"); }
        }

        /// <summary>
        /// The dose.
        /// </summary>
        public string DosageQuantity
        {
            get { return GetColumnValue<string>("DosageQuantity"); }
        }

        /// <summary>
        /// The dose's unit code.
        /// </summary>
        public string DosageUnit
        {
            get { return GetColumnValue<string>("DosageUnit"); }
        }

        /// <summary>
        /// The frequency code.
        /// </summary>
        public string Frequency
        {
            get { return GetColumnValue<string>("Frequency"); }
        }

        /// <summary>
        /// Days the step lasts.
        /// </summary>
        public int Duration
        {
            get { return GetColumnValue<int>("Duration"); }
        }

        /// <summary>
        /// The quantity dispensed for the step.
        /// </summary>
        public string Quantity
        {
            get { return GetColumnValue<string>("Quantity"); }
        }

        /// <summary>
        /// When the step starts.
        /// </summary>
        public DateTime ItemStartDate
        {
            get { return GetColumnValue<DateTime>("ItemStartDate"); }
        }

        /// <summary>
        /// When the step stops.
        /// </summary>
        public DateTime ItemStopDate
        {
            get { return GetColumnValue<DateTime>("ItemStopDate"); }
        }

        /// <summary>
        /// Pharmacy instructions.
        /// </summary>
        public string Comment
        {
            get { return GetColumnValue<string>("Comment"); }
        }

        /// <summary>
        /// Patient instructions.
        /// </summary>
        public string SIGComment
        {
            get { return GetColumnValue<string>("SIGComment"); }
        }

        /// <summary>
        /// Note for the practice only.
        /// </summary>
        public string InternalNote
        {
            get { return GetColumnValue<string>("InternalNote"); }
        }
    }
}
