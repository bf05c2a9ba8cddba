using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects.ProblemDiagnosis
{
    /// <summary>
    /// A problem or diagnosis of a patient's history, active for a time.
    /// </summary>
    public class PatientProblemDiagnosisHistory : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The visit it was recorded on.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The problem or diagnosis.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// When it became active.
        /// </summary>
        public DateTime ActiveDate
        {
            get { return GetColumnValue<DateTime>("ActiveDate"); }
        }

        /// <summary>
        /// When it became inactive; null while active.
        /// </summary>
        public DateTime? InactiveDate
        {
            get { return GetColumnValue<DateTime?>("InactiveDate"); }
        }

        /// <summary>
        /// When it began (column OnsetTimeFrame holds the time frame's uid).
        /// </summary>
        public ListOnsetTimeFrame OnsetTimeFrame
        {
            get { return GetRelatedObject<ListOnsetTimeFrame>("OnsetTimeFrame"); }
        }
    }
}
