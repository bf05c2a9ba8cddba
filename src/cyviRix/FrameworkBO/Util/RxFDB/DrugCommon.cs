using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.Util.RxFDB
{
    /// <summary>
    /// Texts of drugs.
    /// </summary>
    public static class DrugCommon
    {
        /// <summary>
        /// The drug of a patient medication as prescribed, with the drug's own name after it when
        /// <paramref name="includeDrugName"/> and it differs; "" without a prescription.
        /// </summary>
        public static string GetDrugDescriptionFromPatientMed(RelPatientMedication patientMedication, bool includeDrugName)
        {
            MedicationSIG sig = patientMedication.MedicationSIG;
            if (sig == null)
            {
                return string.Empty;
            }
            string name = string.IsNullOrEmpty(sig.Name) ? sig.DrugName ?? string.Empty : sig.Name;
            return includeDrugName && !string.IsNullOrEmpty(sig.DrugName) && sig.DrugName != name ? name + " (" + sig.DrugName + ")" : name;
        }
    }
}
