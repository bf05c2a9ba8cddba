using System.Collections.Generic;
using System.Linq;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.Util.RxFDB
{
    /// <summary>
    /// Builds the texts of prescriptions.
    /// </summary>
    public class DrugCommonUtility
    {
        /// <summary>
        /// The patient instructions of the prescription's dosing step <paramref name="detailIndex"/>
        /// ("Take 1 tablet by mouth twice a day for 30 days"), units, routes and frequencies in the
        /// words of their lists; "" when there is no such step.
        /// </summary>
        public string GetMedicationInstruction(MedicationSIG sig, int detailIndex)
        {
            SIGDetail detail = sig.AllSIGDetail.ElementAtOrDefault(detailIndex);
            if (detail == null)
            {
                return string.Empty;
            }
            ListMedicationUnit unit = new ListMedicationUnitFactory(sig.Context).FindFirst("Name = {0}", detail.DosageUnit);
            ListMedicationRoute route = new ListMedicationRouteFactory(sig.Context).FindFirst("Name = {0}", sig.Route);
            ListMedicationFrequency frequency = new ListMedicationFrequencyFactory(sig.Context).FindFirst("Name = {0}", detail.Frequency);
            var words = new List<string>
            {
                detail.Direction,
                detail.DosageQuantity,
                unit != null ? unit.PrescriptionText : detail.DosageUnit,
                route != null ? route.PatientInstructions : sig.Route,
                frequency != null ? frequency.PatientInstructions : detail.Frequency,
                detail.Duration > 0 ? "for " + detail.Duration + (detail.Duration == 1 ? " day" : " days") : null,
            };
            return string.Join(" ", words.Where(w => !string.IsNullOrEmpty(w)));
        }
    }
}
