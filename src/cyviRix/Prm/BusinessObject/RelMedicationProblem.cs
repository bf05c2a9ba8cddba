using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A problem a prescription is written for.
    /// </summary>
    public class RelMedicationProblem : EntityObject
    {
        /// <summary>
        /// The prescription.
        /// </summary>
        public Guid MedicationSIGUid
        {
            get { return GetColumnValue<Guid>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The problem.
        /// </summary>
        public Guid DiseaseUid
        {
            get { return GetColumnValue<Guid>("DiseaseUid"); }
        }

        /// <summary>
        /// The problem.
        /// </summary>
        public Disease Disease
        {
            get { return GetRelatedObject<Disease>("DiseaseUid"); }
        }
    }
}
