/*
 * Counts a visit's prescriptions by state and decides for each medication whether it can go
 * electronically. All three counts run over the same set from Prescriptions, and
 * NonEPrescriptionCount calls EPrescribeStatus on each medication in that set.
 */
using System.Linq;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.Services.NCPDP
{
    /// <summary>
    /// Answers from the visit's medications: a prescription goes electronically when it is marked
    /// so (<see cref="RelVisitMedication.EPrescribe"/>), otherwise on paper.
    /// </summary>
    public class PrescribeService : IPrescribeService
    {
        public bool EPrescribeStatus(RelVisitMedication relVisitMedication, bool showMessages, bool checkPrescription, bool checkPharmacy, bool checkPrescriber)
        {
            // With checkPrescription set, a medication that is not ready or is deleted is never
            // electronic, whatever its EPrescribe flag says.
            if (checkPrescription && (!relVisitMedication.ReadyToPrescribe || relVisitMedication.IsDelete))
            {
                return false;
            }
            return relVisitMedication.EPrescribe;
        }

        public int ReadyToPrescribeCount(Visit visit)
        {
            return Prescriptions(visit).Count(m => m.ReadyToPrescribe);
        }

        public int UnprescribedCount(Visit visit)
        {
            return Prescriptions(visit).Count(m => !m.Prescribed);
        }

        public int NonEPrescriptionCount(Visit visit)
        {
            // Example: medications A (ready, EPrescribe), B (ready, not EPrescribe) and C (not
            // ready) give a ready count of 2 and a non-electronic count of 1.
            return Prescriptions(visit).Count(m => m.ReadyToPrescribe && !EPrescribeStatus(m, false, true, false, false));
        }

        private static System.Collections.Generic.IEnumerable<RelVisitMedication> Prescriptions(Visit visit)
        {
            // Deleted and administered medications are left out of all three totals.
            return visit.RelVisitMedicationVisit.Where(m => !m.IsDelete && !m.IsAdministered());
        }
    }
}
