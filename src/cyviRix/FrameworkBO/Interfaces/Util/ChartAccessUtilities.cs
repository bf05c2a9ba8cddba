/*
 * Caches, per patient, the item Guids of that patient's restricted chart items.
 * LoadRestrictedUidLists must run for a patient first; GetRestrictedPatient then reads only the
 * cache, without touching the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.FrameworkBO.Interfaces.Util
{
    /// <summary>Restricted-chart access checks, from the patient's restricted chart items.</summary>
    public class ChartAccessUtilities : IPrmChartAccessUtilities
    {
        /// <summary>
        /// Keyed by patient Guid. Each load replaces that patient's list, so loading twice doesn't
        /// duplicate items.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> restricted = new Dictionary<Guid, List<Guid>>();

        public void LoadRestrictedUidLists(Guid patientUid)
        {
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                // ToList runs the query here, before the using block disposes the context.
                restricted[patientUid] = new ObjectFactory<RestrictedChartItem>(objectContext)
                    .Find("PatientUid = {0}", patientUid)
                    .Select(item => item.ItemUid)
                    .ToList();
            }
        }

        public List<Guid> GetRestrictedPatient(Guid patientUid)
        {
            List<Guid> items;
            // A patient not yet loaded gets a new empty list, not null, which is the same result
            // as a patient with no restricted items.
            return restricted.TryGetValue(patientUid, out items) ? items : new List<Guid>();
        }
    }
}
