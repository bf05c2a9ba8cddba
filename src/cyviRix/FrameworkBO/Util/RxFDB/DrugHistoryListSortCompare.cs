/*
 * Compares RelPatientMedication objects by drug description, ignoring case in the current culture,
 * and then by ActiveDate, newest first. Any other argument type throws InvalidCastException.
 */
using System;
using System.Collections;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.Util.RxFDB
{
    /// <summary>
    /// Orders patient medications by drug, the latest first within a drug.
    /// </summary>
    public class DrugHistoryListSortCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            RelPatientMedication a = (RelPatientMedication)x;
            RelPatientMedication b = (RelPatientMedication)y;
            // Medications without a SIG describe as empty, so they sort before any named drug.
            int outcome = string.Compare(DrugCommon.GetDrugDescriptionFromPatientMed(a, false), DrugCommon.GetDrugDescriptionFromPatientMed(b, false), StringComparison.CurrentCultureIgnoreCase);
            // Comparing b to a, rather than a to b, puts the newer of two entries for the same
            // drug first.
            return outcome != 0 ? outcome : b.ActiveDate.CompareTo(a.ActiveDate);
        }
    }
}
