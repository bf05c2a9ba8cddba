using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.PatientMedication;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>A patient medication's detail, from its host.</summary>
    [Collection("WinForms")]
    public class MedicationDetailTests
    {
        [Fact]
        public void DetailShowsTheMedicationWithItsFillsOnlyWithTheCaption()
        {
            LogIn();
            // The person's key is reused as the medication's PatientUid; the HTML is expected to
            // show the name as "last, first".
            Guid patient = Insert(typeof(Person), "FirstName", "Ann", "LastName", "Lee");
            Insert(typeof(Patient), "PersonUid", patient);
            // The Provider row points at the inner Person by PersonUid, and the SIG refers to the
            // Provider's key, so the prescriber's name is reached through two rows.
            Guid prescriber = Insert(typeof(Provider), "PersonUid", Insert(typeof(Person), "FirstName", "Dr.", "LastName", "Stone"));
            // This status uid is written into the eRx XML's statusUid attribute below.
            Guid cancelled = Insert(typeof(ListeRxStatus), "Name", "Cancel requested");
            Insert(typeof(ListMedicationUnit), "Name", "TAB", "PrescriptionText", "tablet");
            // The fill with qualifier BX is expected to render with this PrescriptionText, its
            // ampersand HTML-encoded as &amp;.
            Insert(typeof(ListMedicationUnit), "Name", "BX", "PrescriptionText", "box & pack");
            Insert(typeof(ListMedicationRoute), "Name", "PO", "PatientInstructions", "by mouth");
            Insert(typeof(ListMedicationFrequency), "Name", "BID", "PatientInstructions", "twice a day");
            // Insert adds any missing column typed from the first value given for it, so
            // RefillQuantity becomes an int column and the two flags become bool columns.
            Guid sig = Insert(typeof(MedicationSIG), "Name", "Metformin 500 mg tablet", "DrugName", "Metformin", "Provider", prescriber, "Route", "PO",
                "RefillQuantity", 2, "DispenseAsWritten", true, "IsSampleGiven", false, "FullTextSIG", "Take 1 tablet by mouth twice a day");
            // The detail refers to unit and frequency by Name; the HTML is expected to show their
            // text instead of the codes, and Duration 30 as "30 days".
            Insert(typeof(SIGDetail), "MedicationSIGUid", sig, "Direction", "Take", "DosageQuantity", "1", "DosageUnit", "TAB", "Frequency", "BID",
                "Duration", 30, "Quantity", "60", "ItemStartDate", new DateTime(2026, 3, 1), "ItemStopDate", new DateTime(2026, 3, 31));
            Insert(typeof(RelMedicationDiagnosis), "MedicationSIGUid", sig, "DiagnosisUid", Insert(typeof(Diagnosis), "FullDescription", "E11.9 Type 2 diabetes"));
            // The response's code and note are expected to be joined with " - " in the HTML.
            Guid medication = Insert(typeof(RelPatientMedication), "PatientUid", patient, "MedicationSIGUid", sig, "ActiveDate", new DateTime(2026, 3, 1),
                "DataXMLString", "<eRx statusUid='" + cancelled + "'><response receivedDateTime='2026-03-05T10:00:00' code='Approved' note='stopped'/></eRx>");
            // The quantity string "60.000" with this qualifier is expected to show as "60 Tablet",
            // so trailing zeros are dropped.
            Insert(typeof(ViewFindFills), "RelPatientMedicationUid", medication, "name", "Metformin 500 mg", "quantity", "60.000", "quantityQualifier", "C48542",
                "LastFillDate", new DateTime(2026, 3, 2));
            Insert(typeof(ViewFindFills), "RelPatientMedicationUid", medication, "name", "Metformin 500 mg", "quantity", "2", "quantityQualifier", "BX",
                "LastFillDate", new DateTime(2026, 2, 2));
            using (var form = new PrmFormBrowser())
            {
                var control = new ControlMedicationViewDetail(form);
                form.Controls.Add(control);
                var page = control.Browser.axWebBrowser;

                // With 'False', the test expects the status cell "Active" and the SIG, route,
                // frequency, duration, diagnosis and eRx response text, but neither the caption
                // nor the fill history.
                string html = (string)Run(page, "cyviRix.MedicationViewDetail.GetHTML('" + medication + "', '2026-03-10', 'False')");
                Assert.Contains("Lee, Ann", html);
                Assert.Contains("Stone, Dr.", html);
                Assert.Contains("<td>Active</td>", html);
                Assert.Contains("tablet", html);
                Assert.Contains("by mouth", html);
                Assert.Contains("twice a day", html);
                Assert.Contains("30 days", html);
                Assert.Contains("E11.9 Type 2 diabetes", html);
                Assert.Contains("Approved - stopped", html);
                Assert.DoesNotContain("Fill History", html);
                Assert.DoesNotContain("Medication Detail", html);

                // The same medication with 'True' adds the caption and a fill history holding both
                // fill rows.
                string withFills = (string)Run(page, "cyviRix.MedicationViewDetail.GetHTML('" + medication + "', '2026-04-10', 'True')");
                Assert.Contains("Medication Detail", withFills);
                Assert.Contains("Fill History", withFills);
                Assert.Contains("<td>60 Tablet</td>", withFills);
                Assert.Contains("<td>2 box &amp; pack</td>", withFills);

                // This medication is inserted after the control exists and is still found, so
                // GetHTML reads rows when it is called. It shares the SIG but has no fill rows, so
                // no fill history is expected even with 'True'.
                Guid unfilled = Insert(typeof(RelPatientMedication), "PatientUid", patient, "MedicationSIGUid", sig, "ActiveDate", new DateTime(2026, 3, 1));
                string noFills = (string)Run(page, "cyviRix.MedicationViewDetail.GetHTML('" + unfilled + "', '2026-03-10', 'True')");
                Assert.Contains("Metformin 500 mg tablet", noFills);
                Assert.DoesNotContain("Fill History", noFills);

                // A medication without a SIG still shows its patient.
                Guid noSig = Insert(typeof(RelPatientMedication), "PatientUid", patient, "ActiveDate", new DateTime(2026, 3, 1));
                Assert.Contains("Lee, Ann", (string)Run(page, "cyviRix.MedicationViewDetail.GetHTML('" + noSig + "', '2026-03-10', 'True')"));
            }
        }
    }
}
