/*
 * Checks the reconcile detail views and the eRx medication history entry by rendering their page
 * HTML. Each reconcile view is fed a selected history object through a reconcile history control.
 * The eRx entry renders nothing until a fill is selected, then shows the drug, quantity and days
 * left. Each control is hosted in a browser form and read through its page script.
 */
using System;
using cyviRix.Prm.BusinessObject.WebSvcParse;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ChartDocument;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ChartDocumentHistory;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ConnectableList;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Control;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.PrmMedicationAllergy;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.eRx;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.VaccineAdministration.ImmunizationReconciliation;
using FrameworkBO.Util.ClincalDocument.ClinicalInformationReconciliation.PrmProblem;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>The reconcile views and the eRx medication history entry, from their hosts.</summary>
    [Collection("WinForms")]
    public class ReconcileTests
    {
        /// <summary>
        /// Lets the test make any object the active list item without building real list entries.
        /// </summary>
        private class Entry : IConnectableListObject
        {
            public object MyContainedObject { get; set; }
        }

        [Fact]
        public void EachReconcileViewShowsTheSelectedRowOfItsList()
        {
            LogIn();
            using (var form = new PrmFormBrowser())
            {
                var control = new ControlReconcileHistory(form);
                form.Controls.Add(control);
                var page = control.Browser.axWebBrowser;
                // Selects the item in the control, then asks the named view for its HTML.
                Func<string, object, string> show = (view, item) =>
                {
                    var entry = new Entry { MyContainedObject = item };
                    // The same entry is made active in both lists, so the check does not depend on
                    // which list a view reads.
                    control.LeftListActiveItem = entry;
                    control.RightListActiveItem = entry;
                    return (string)Run(page, "cyviRix." + view + ".GetHTML()");
                };

                Assert.Contains("Penicillin", show("ChartDocumentHistoryMedicationAllergyViewDetail", new ChartDocumentHistoryMedicationAllergy { Allergen = "Penicillin" }));
                Assert.Contains("Lisinopril 10 mg", show("ChartDocumentHistoryMedicationViewDetail", new ChartDocumentHistoryMedication { Name = "Lisinopril 10 mg" }));
                Assert.Contains("Asthma", show("ChartDocumentHistoryProblemViewDetail", new ChartDocumentHistoryProblem { Name = "Asthma" }));
                Assert.Contains("Tdap", show("ReceivedHistoryImmunizationViewDetail", new ReceivedHistoryImmunization { Vaccine = "Tdap" }));
                Assert.Contains("MMR", show("PrmHistoryImmunizationViewDetail", new PrmHistoryImmunization { Vaccine = "MMR" }));
                // The ampersand comes back as &amp;, so the allergy view encodes text for HTML.
                Assert.Contains("Sulfa &amp; dyes", show("PrmHistoryMedicationAllergyViewDetail", new PrmHistoryMedicationAllergy { Allergen = "Sulfa & dyes" }));
                Assert.Contains("Migraine", show("PrmHistoryProblemViewDetail", new PrmHistoryProblem { Name = "Migraine" }));
                // The problem view given an immunization renders an empty string rather than
                // failing.
                Assert.Equal("", show("PrmHistoryProblemViewDetail", new PrmHistoryImmunization { Vaccine = "MMR" }));
            }
        }

        [Fact]
        public void MedicationHistoryEntryShowsTheSelectedFill()
        {
            LogIn();
            using (var form = new PrmFormBrowser())
            {
                // The visit date is fixed at 10 March 2026, so the days left computed later do not
                // depend on today.
                var control = new ControleRxMedicationHx(form) { VisitDate = new DateTime(2026, 3, 10) };
                form.Controls.Add(control);
                var page = control.Browser.axWebBrowser;
                // With no history item selected, the view renders an empty string.
                Assert.Equal("", Run(page, "cyviRix.MedicationeRxHxViewDetail.GetHTML()"));

                // Setting this property selects the fill whose details the view then shows.
                control.HxSurescriptsActiveItem = new eRxMedicationHxItem
                {
                    DrugDescription = "Metformin 500 mg tablet", Quantity = "60", QuantityUnitOfMeasureCode = "C48542",
                    DaysSupply = 30, LastFillDate = new DateTime(2026, 3, 1),
                };
                string html = (string)Run(page, "cyviRix.MedicationeRxHxViewDetail.GetHTML()");
                Assert.Contains("Metformin 500 mg tablet", html);
                // The quantity of 60 is expected as "60 Tablet" once rendered with its unit code.
                Assert.Contains("60 Tablet", html);
                // 21 matches the fill date plus 30 days supply, 31 March, less the visit date of
                // 10 March.
                Assert.Contains("21 days left", html);
            }
        }
    }
}
