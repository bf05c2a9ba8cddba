using System;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>
    /// The parts of a patient's chart the user may not see.
    /// </summary>
    public interface IRestrictedPatientChart
    {
        /// <summary>True when the visit is hidden from the user.</summary>
        bool IsRestrictedVisitUid(Guid visitUid);

        /// <summary>True when the medication prescribed on a visit is hidden from the user.</summary>
        bool IsRestrictedRelVisitMedicationUid(Guid patientUid, Guid relVisitMedicationUid);
    }
}
