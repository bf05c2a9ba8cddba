using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A diagnosis a prescription is written for.
    /// </summary>
    public class RelMedicationDiagnosis : EntityObject
    {
        /// <summary>
        /// The prescription.
        /// </summary>
        public Guid MedicationSIGUid
        {
            get { return GetColumnValue<Guid>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The diagnosis.
        /// </summary>
        public Guid DiagnosisUid
        {
            get { return GetColumnValue<Guid>("DiagnosisUid"); }
        }

        /// <summary>
        /// The diagnosis.
        /// </summary>
        public Diagnosis Diagnosis
        {
            get { return GetRelatedObject<Diagnosis>("DiagnosisUid"); }
        }
    }
}
