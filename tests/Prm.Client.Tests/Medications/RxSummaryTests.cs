/*
 * Opens a visit's note from the desktop visit filter and reads the Rx summary panel's HTML. The
 * panel must show active drug allergies, problems, medication directions and benefit download
 * dates, and no quick orders. A second panel, built on the same note with settings that enable a
 * CBC quick order, is then driven through its page. Ticking the box must add the service and its
 * health maintenance row, unticking must delete both, and ticking again must place a fresh order.
 */
using System;
using System.Linq;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.NonEntityObjects.ProblemDiagnosis;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.Fullnote;
using Neo.Core;
using Prm.Client.Tests.Desktop;
using Prm.Client.Tests.UI;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>The Rx summary panel of a visit's note window.</summary>
    [Collection("WinForms")]
    public class RxSummaryTests
    {
        [Fact]
        public void VisitLinkOpensTheNoteWhoseRxSummaryShowsTheChartAndALabQuickOrderIsOrderedAndUnordered()
        {
            FormDesktop desktop = DesktopPanelTests.OpenDesktop();
            try
            {
                DateTime today = DateTime.Today;
                Guid patient = Insert(typeof(Person), "FirstName", "Ann", "LastName", "Lee");
                Insert(typeof(Patient), "PersonUid", patient);
                // The benefits download date three days back is what the summary prints after
                // "Last Rx Benefits".
                Guid account = Insert(typeof(ViewPrimaryInsurance), "LastSucceedRXBenefitsDownloadedDate", today.AddDays(-3));
                Guid provider = Insert(typeof(Provider), "OrganizationUid", Guid.NewGuid());
                Guid visit = Insert(typeof(Visit), "PatientUid", patient, "VisitDate", today, "AccountUid", account, "ProviderRenderingUid", provider);
                Insert(typeof(HistoryGroup), "HistoryGroupUid", SystemGuid.HistoryGroupDrugAllergy, "Name", "Drug Allergies", "DisplayOrder", 1);
                // This allergy is active, so Penicillin with its answer Hives is expected in the
                // table.
                Guid allergy = Insert(typeof(PatientHistory), "PatientUid", patient, "HistoryGroupUid", SystemGuid.HistoryGroupDrugAllergy, "ActiveDate", today.AddYears(-1));
                Insert(typeof(PatientHistoryDetail), "PatientHistoryUid", allergy, "QuestionName", "Penicillin", "AnswerName", "Hives", "QuestionDisplayOrder", 1);
                // This allergy went inactive a year ago, so Latex must not appear.
                Guid gone = Insert(typeof(PatientHistory), "PatientUid", patient, "HistoryGroupUid", SystemGuid.HistoryGroupDrugAllergy, "ActiveDate", today.AddYears(-2), "InactiveDate", today.AddYears(-1));
                Insert(typeof(PatientHistoryDetail), "PatientHistoryUid", gone, "QuestionName", "Latex", "QuestionDisplayOrder", 1);
                // The onset time frame row is inserted inline and its key stored on the problem,
                // giving "Years ago" beside Hypertension.
                Insert(typeof(PatientProblemDiagnosisHistory), "PatientUid", patient, "Name", "Hypertension", "ActiveDate", today.AddYears(-3),
                    "OnsetTimeFrame", Insert(typeof(ListOnsetTimeFrame), "Answer", "Years ago"));
                // The unit CAP prints as "capsule", so the detail's direction, dose, unit and
                // duration read "Take 1 capsule for 10 days".
                Insert(typeof(ListMedicationUnit), "Name", "CAP", "PrescriptionText", "capsule");
                Guid sig = Insert(typeof(MedicationSIG), "Name", "Amoxicillin 500 mg capsule", "FullTextSIG", "x");
                Insert(typeof(SIGDetail), "MedicationSIGUid", sig, "Direction", "Take", "DosageQuantity", "1", "DosageUnit", "CAP", "Duration", 10);
                Insert(typeof(RelPatientMedication), "PatientUid", patient, "MedicationSIGUid", sig, "ActiveDate", today.AddDays(-2));
                Guid cbc = Insert(typeof(ListProcedure), "Code", "85025", "ShortDescription", "CBC");

                // The note is opened by running the visit filter panel's own script call.
                DesktopPanelTests.Run(DesktopPanelTests.Panel<ControlDesktopVisitFilter>(desktop), "cyviRix.VisitFilter.ViewExistingNote('" + visit + "')");
                FormFullNote form = DesktopPanelTests.WaitForForm<FormFullNote>(f => f.VisitUid == visit);
                var note = (ControlNoteBase)form.MainControl;
                // The page text is read on the form's thread, which owns the browser.
                string html = Ui.On(form, () => Ui.Find<ControlVisitRxSummary>(form).Browser.axWebBrowser.DocumentText);
                Assert.DoesNotContain("Lab Quick Orders", html);
                // Rendering errors would show up as text in the page, so "Exception" must be
                // absent.
                Assert.DoesNotContain("Exception", html);
                Assert.Contains("<tr class='smallHeader'><td colspan='3'>Drug Allergies</td></tr>", html);
                Assert.Contains("<td>Penicillin</td><td>Hives</td>", html);
                Assert.DoesNotContain("Latex", html);
                Assert.Contains("<td>Hypertension</td><td>Years ago</td>", html);
                Assert.Contains("<td>Take 1 capsule for 10 days</td>", html);
                Assert.Contains("Last Rx Benefits: " + today.AddDays(-3).ToString("g"), html);
                // No e-med history date was seeded, so N/A is expected.
                Assert.Contains("Last e-Med Hx: N/A", html);

                // The window's summary has no saved settings, so no quick orders: a panel with them is added to the note.
                var settings = new XmlDocument();
                // These settings turn quick orders on and offer one code, CBC, keyed by its
                // procedure key.
                settings.LoadXml("<RxSummary><SelectedValues><DisplayQuickOrders>true</DisplayQuickOrders></SelectedValues><Code CodeName='CBC' CodeGuid='" + cbc + "'/></RxSummary>");
                // The whole block runs on the note form's thread because it creates a control and
                // changes the note's objects.
                Ui.On(form, () =>
                {
                    var panel = new ControlVisitRxSummary(note, settings.DocumentElement);
                    note.Controls.Add(panel);
                    var page = panel.Browser.axWebBrowser;
                    Assert.Contains("<input type='checkBox' onclick='setCodeValues(this);' name='" + cbc + "' value='CBC' id='myCheckBox'>", (string)Run(page, "cyviRix.VisitRxSummary.GetHTML()"));

                    // Ticking the box adds a CBC service to the note's visit.
                    Run(page, "cyviRix.VisitRxSummary.ClickServiceOrder(true, 'myCheckBox', 'CBC', '" + cbc + "')");
                    VisitProcedure ordered = note.Visit.VisitProcedureVisit.Single(vp => vp.ProcedureUid == cbc);
                    Assert.Equal("CBC", ordered.Name);
                    // Exactly one health maintenance detail row is created for the new service.
                    Assert.Single(note.ObjectContext.GetObjects<PatientHMRuleDetail>(new FetchSpecification(typeof(PatientHMRuleDetail)) { Qualifier = Qualifier.Format("VisitProcedureUid = {0}", ordered.VisitProcedureUid) }).Cast<object>());
                    Assert.Contains("checked name='" + cbc + "'", (string)Run(page, "cyviRix.VisitRxSummary.GetHTML()"));

                    Run(page, "cyviRix.VisitRxSummary.ClickServiceOrder(false, 'myCheckBox', 'CBC', '" + cbc + "')");
                    // Unticking marks the service deleted and removes its health maintenance row,
                    // and the box renders unchecked.
                    Assert.True(ordered.IsDeleted);
                    Assert.Empty(note.ObjectContext.GetObjects<PatientHMRuleDetail>(new FetchSpecification(typeof(PatientHMRuleDetail)) { Qualifier = Qualifier.Format("VisitProcedureUid = {0}", ordered.VisitProcedureUid) }).Cast<object>());
                    Assert.DoesNotContain("checked name='" + cbc + "'", (string)Run(page, "cyviRix.VisitRxSummary.GetHTML()"));

                    // Ticked again, the order is placed anew beside the deleted one.
                    Run(page, "cyviRix.VisitRxSummary.ClickServiceOrder(true, 'myCheckBox', 'CBC', '" + cbc + "')");
                    Assert.Single(note.Visit.VisitProcedureVisit.Where(vp => vp.ProcedureUid == cbc && !vp.IsDeleted));
                    Assert.Contains("checked name='" + cbc + "'", (string)Run(page, "cyviRix.VisitRxSummary.GetHTML()"));
                });
                DesktopPanelTests.Close(form);
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }
    }
}
