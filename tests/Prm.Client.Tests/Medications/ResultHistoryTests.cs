/*
 * Renders an order's result status history through a result history control's page. An order for a
 * seeded patient and lab carries one flagged value, one missing item and two status changes. The
 * HTML must show the patient, procedure, history newest first and, only when the visit matches,
 * the results table. An unknown order yields a not-found message.
 */
using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.LabControls;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>An order's result status history and its results, from the result-history host.</summary>
    [Collection("WinForms")]
    public class ResultHistoryTests
    {
        [Fact]
        public void OrderHistoryShowsItsResultsAndAnEmptyOrderListShowsNoTable()
        {
            LogIn();
            Guid patient = Insert(typeof(Person), "FirstName", "Ann", "LastName", "Lee");
            // The visit is only a fresh key with no visit row; it ties the order's service to the
            // visit argument.
            Guid visit = Guid.NewGuid();
            Guid procedure = Insert(typeof(ListProcedure), "Code", "80061", "ShortDescription", "Lipid panel");
            Guid visitProcedure = Insert(typeof(VisitProcedure), "VisitUid", visit, "ProcedureUid", procedure);
            Guid lab = Insert(typeof(Laboratory), "Name", "Acme Labs");
            // The order is flagged abnormal high with status code F, which the page is expected to
            // show as "Final".
            Guid order = Insert(typeof(ObservationOrder), "PatientUid", patient, "VisitProcedureUid", visitProcedure, "LaboratoryUid", lab,
                "AbnormalFlag", (int)ObservationOrder.AbnormalFlagEnum.AbnormalHigh, "ResultStatusCode", "F");
            Guid ldl = Insert(typeof(ObservationItem), "Name", "LDL", "Measurement", "mg/dL");
            // The value 190 is flagged H, above its 0 to 129 range, and is expected in a red cell.
            Insert(typeof(ObservationValue), "ObservationOrderUid", order, "ObservationItemUid", ldl, "Name", "LDL cholesterol",
                "ObservationValue", "190", "AbnormalFlagCode", "H", "StringMin", "0", "StringMax", "129", "ResultStatusID", "F");
            // A missing item row named HDL cholesterol must be listed with the results.
            Insert(typeof(ViewObservationOrderObservationItemMissing), "ObservationOrderUid", order, "ObservationItemUid", ldl, "Name", "HDL cholesterol");
            // "Received" is changed on 1 February and "Reviewed" a day later, so newest first puts
            // "Reviewed" ahead.
            Insert(typeof(ViewOrderResultStatusHistory), "ObservationOrderUid", order, "ChangeDateTime", "x", "HistoryLastModifiedDate", new DateTime(2026, 2, 1, 9, 30, 0),
                "ResultStatusName", "Received", "ModifyPersonName", "Interface");
            Insert(typeof(ViewOrderResultStatusHistory), "ObservationOrderUid", order, "ChangeDateTime", "x", "HistoryLastModifiedDate", new DateTime(2026, 2, 2, 14, 0, 0),
                "ResultStatusName", "Reviewed", "ModifyPersonName", "Dr. Stone");
            using (var form = new PrmFormBrowser())
            {
                var control = new ControlOrderResultStatusHistory(form);
                form.Controls.Add(control);
                var page = control.Browser.axWebBrowser;

                // Passing the order's own visit shows the results section alongside the history.
                string html = (string)Run(page, "cyviRix.OrderResultStatusHistory.GetHTML('" + order + "', '" + visit + "', 'True')");
                Assert.Contains("Ann Lee", html);
                Assert.Contains("(80061) Lipid panel", html);
                Assert.True(html.IndexOf("Reviewed") < html.IndexOf("Received"), "newest first");
                Assert.Contains("Order Results", html);
                Assert.Contains("Acme Labs", html);
                Assert.Contains("Final", html);
                Assert.Contains("<td style='color:Red;'>190</td>", html);
                Assert.Contains("HDL cholesterol", html);

                // With a visit that does not match, the status history still shows but the "Order
                // Results" section is left out.
                string otherVisit = (string)Run(page, "cyviRix.OrderResultStatusHistory.GetHTML('" + order + "', '" + Guid.NewGuid() + "', 'True')");
                Assert.Contains("Reviewed", otherVisit);
                Assert.DoesNotContain("Order Results", otherVisit);

                // An order key with no row gives the not-found message instead of throwing.
                Assert.Contains("Observation order was not found.", (string)Run(page, "cyviRix.OrderResultStatusHistory.GetHTML('" + Guid.NewGuid() + "', '', 'True')"));
            }
        }
    }
}
