using System;
using System.Collections.Generic;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Restricted-chart access checks.</summary>
    public interface IPrmChartAccessUtilities
    {
        /// <summary>Loads the restricted parts of the patient's chart.</summary>
        void LoadRestrictedUidLists(Guid patientUid);

        /// <summary>The uids of the restricted parts of the patient's chart, as loaded.</summary>
        List<Guid> GetRestrictedPatient(Guid patientUid);
    }
}
