using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects.ProblemDiagnosis
{
    /// <summary>
    /// Which items of a patient's medical history a list shows.
    /// </summary>
    public class PatientMedicalHxFilterCriteria
    {
        /// <summary>The criteria of the user's filter <paramref name="filterUid"/> (Guid.Empty: none).</summary>
        public PatientMedicalHxFilterCriteria(Guid filterUid, ObjectContext objectContext)
        {
            FilterUid = filterUid;
        }

        /// <summary>The user's filter; Guid.Empty for none.</summary>
        public Guid FilterUid { get; private set; }

        /// <summary>True to show only the items active on the date asked.</summary>
        public bool ShowOnlyActive { get; set; }
    }
}
