using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Links a patient recall to the diagnosis of a visit plan.
    /// </summary>
    public class VisitPlanDiagnosisRecall : EntityObject
    {
        /// <summary>
        /// The recall.
        /// </summary>
        public Guid PatientRecallUid
        {
            get { return GetColumnValue<Guid>("PatientRecallUid"); }
            set { SetColumnValue("PatientRecallUid", value); }
        }
    }
}
