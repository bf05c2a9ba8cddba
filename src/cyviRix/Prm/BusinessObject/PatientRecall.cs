using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's recall (a reminder to book a follow-up).
    /// </summary>
    public class PatientRecall : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The visit-plan diagnoses linked to the recall.
        /// </summary>
        public IEntityObjectList<VisitPlanDiagnosisRecall> VisitPlanDiagnosisRecall
        {
            get { return GetRelatedObjects<VisitPlanDiagnosisRecall>("PatientRecallUid"); }
        }
    }
}
