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
            set { SetColumnValue("MedicationSIGUid", value); }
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
            set { SetColumnValue("FDB_CLASSID", value); }
        }

        /// <summary>
        /// The verb (take, apply, inject, ...).
        /// </summary>
        public string Direction
        {
            get { return GetColumnValue<string>("Direction"); }
            set { SetColumnValue("Direction", value); }
        }

        /// <summary>
        /// The dose.
        /// </summary>
        public string DosageQuantity
        {
            get { return GetColumnValue<string>("DosageQuantity"); }
            set { SetColumnValue("DosageQuantity", value); }
        }

        /// <summary>
        /// The dose's unit code.
        /// </summary>
        public string DosageUnit
        {
            get { return GetColumnValue<string>("DosageUnit"); }
            set { SetColumnValue("DosageUnit", value); }
        }

        /// <summary>
        /// The frequency code.
        /// </summary>
        public string Frequency
        {
            get { return GetColumnValue<string>("Frequency"); }
            set { SetColumnValue("Frequency", value); }
        }

        /// <summary>
        /// Days the step lasts.
        /// </summary>
        public int Duration
        {
            get { return GetColumnValue<int>("Duration"); }
            set { SetColumnValue("Duration", value); }
        }

        /// <summary>
        /// The quantity dispensed for the step.
        /// </summary>
        public string Quantity
        {
            get { return GetColumnValue<string>("Quantity"); }
            set { SetColumnValue("Quantity", value); }
        }

        /// <summary>
        /// When the step starts.
        /// </summary>
        public DateTime ItemStartDate
        {
            get { return GetColumnValue<DateTime>("ItemStartDate"); }
            set { SetColumnValue("ItemStartDate", value); }
        }

        /// <summary>
        /// When the step stops.
        /// </summary>
        public DateTime ItemStopDate
        {
            get { return GetColumnValue<DateTime>("ItemStopDate"); }
            set { SetColumnValue("ItemStopDate", value); }
        }

        /// <summary>
        /// Pharmacy instructions.
        /// </summary>
        public string Comment
        {
            get { return GetColumnValue<string>("Comment"); }
            set { SetColumnValue("Comment", value); }
        }

        /// <summary>
        /// Patient instructions.
        /// </summary>
        public string SIGComment
        {
            get { return GetColumnValue<string>("SIGComment"); }
            set { SetColumnValue("SIGComment", value); }
        }

        /// <summary>
        /// Note for the practice only.
        /// </summary>
        public string InternalNote
        {
            get { return GetColumnValue<string>("InternalNote"); }
            set { SetColumnValue("InternalNote", value); }
        }
    }
}
