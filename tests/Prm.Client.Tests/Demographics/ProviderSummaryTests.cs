/*
 * Tests the visit checkout's patient/provider summary page. Each test logs in, builds a patient, a
 * visit and provider relationships inside the AddPatient callback, and copies the new uids out
 * into locals. It then builds the checkout on a UI thread of its own through PatientScreen.Start,
 * wraps the returned form in a PatientScreen to run page script, and checks both the page's HTML
 * and the checkout's SummaryRecipientProviderList. The first test covers documents coming from a
 * relationship's CDA sections and formatting templates, leaving out an ended relationship, and
 * picking and clearing documents. The second test covers documents chosen by procedure plans, each
 * tied to a procedure or to the visit.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using Neo.Core;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>The Patient/Provider Summary of a visit checkout (cyviRix.PatientProviderRelationSummary).</summary>
    [Collection("WinForms")]
    public class ProviderSummaryTests
    {
        [Fact]
        public void SummaryListsTheRecipientProvidersWithTheirDocumentsAndLetsThemBePickedAndCleared()
        {
            PatientScreen.Login();
            // The callback runs inside AddPatient before SaveChanges, so uids made there are
            // copied into these locals and read after AddPatient returns.
            Guid visitUid = Guid.Empty, doctorUid = Guid.Empty, medicationListUid = Guid.Empty;
            Guid patient = PatientScreen.AddPatient("Referred", (context, uid) =>
            {
                Visit visit = context.CreateObject<Visit>();
                visit.PatientUid = uid;
                visitUid = visit.VisitUid;

                Person doctor = context.CreateObject<Person>();
                doctor.FullName = "Dr Rel " + uid;
                doctorUid = doctor.PersonUid;
                // Making a Provider with the person's uid turns the doctor person into a provider.
                new ObjectFactory<Provider>(context).CreateObject(doctorUid);
                PatientProviderRelationship referring = context.CreateObject<PatientProviderRelationship>();
                referring.PatientUid = uid;
                referring.ProviderUid = doctorUid;
                ListCDASection problems = new ListCDASectionFactory(context).CreateObject();
                problems.Name = "Problems";
                RelPatientProviderCDAFormatting section = context.CreateObject<RelPatientProviderCDAFormatting>();
                section.PatientProviderRelationshipUid = referring.PatientProviderRelationshipUid;
                // The section and template rows are both linked to the same relationship; the
                // assert at 326 expects them listed as "Problems; Referral letter".
                section.CDASectionUid = problems.CDASectionUid;
                ListFormattingTemplate letter = new ListFormattingTemplateFactory(context).CreateObject();
                letter.Name = "Referral letter";
                letter.RootObjectType = "Visit";
                RelPatientProviderCDAFormatting model = context.CreateObject<RelPatientProviderCDAFormatting>();
                model.PatientProviderRelationshipUid = referring.PatientProviderRelationshipUid;
                model.FormattingTemplateUid = letter.FormattingTemplateUid;

                Corporation imaging = context.CreateObject<Corporation>();
                imaging.Name = "Imaging Center";
                // This relationship points at MedicalServicesProviderUid rather than ProviderUid,
                // so its row shows the corporation's name.
                new ObjectFactory<MedicalServicesProvider>(context).CreateObject(imaging.CorporationUid);
                PatientProviderRelationship services = context.CreateObject<PatientProviderRelationship>();
                services.PatientUid = uid;
                services.MedicalServicesProviderUid = imaging.CorporationUid;
                ListFormattingTemplate summary = new ListFormattingTemplateFactory(context).CreateObject();
                summary.Name = "Patient summary";
                summary.RootObjectType = "Patient";
                RelPatientProviderCDAFormatting summaryModel = context.CreateObject<RelPatientProviderCDAFormatting>();
                summaryModel.PatientProviderRelationshipUid = services.PatientProviderRelationshipUid;
                summaryModel.FormattingTemplateUid = summary.FormattingTemplateUid;

                PatientProviderRelationship ended = context.CreateObject<PatientProviderRelationship>();
                ended.PatientUid = uid;
                ended.ProviderUid = context.CreateObject<Person>().PersonUid;
                // Active only until yesterday; the count of 2 at 329 shows it is left out of the
                // summary.
                ended.CareTypeActiveUntil = DateTime.Today.AddDays(-1);

                medicationListUid = Guid.NewGuid();
            });
            lock (StandInServer.Data)
            {
                StandInServer.Server.Database.EnsureTable(typeof(ViewFindFormattingModelCDA));
                StandInServer.Data.Tables["FindFormattingModelCDA"].Rows.Add(medicationListUid, "Medication list " + patient, true, null, Guid.Empty);
            }

            ControlVisitCheckout checkout = null;
            // Start runs the lambda on its own STA thread and waits until the form is returned, so
            // checkout is already set when Start returns.
            Form form = PatientScreen.Start(() =>
            {
                Visit visit = new VisitFactory(PrmApplication.ApplicationContext.CreateDefaultObjectContext()).FindObject(visitUid);
                checkout = new ControlVisitCheckout(visit);
                return checkout.ShowPatientProviderSummary();
            });
            // Disposing closes the form and waits until it is disposed.
            using (var summary = new PatientScreen(form, ((PrmFormBrowser)form).WebBrowser))
            {
                string html = (string)summary.Run("cyviRix.PatientProviderRelationSummary.GetHTML()");
                Assert.Contains("<td><b>Provider</b></td>", html);
                Assert.Contains("<td>Dr Rel " + patient + "</td><td>Problems; Referral letter</td>", html);
                Assert.Contains("<td>Imaging Center</td><td>Patient summary</td>", html);
                Assert.DoesNotContain("Exception", html);
                Assert.Equal(2, checkout.SummaryRecipientProviderList.Count);

                // FindButton opens a modal Find dialog, so its statement does not finish until the
                // dialog is answered. RunWithDialog starts the statement, selects the
                // medication-list row on the dialog's thread, clicks OK, and then gives the
                // statement's value.
                Assert.Equal(true, summary.RunWithDialog<PrmForm>("cyviRix.PatientProviderRelationSummary.FindButton('" + doctorUid + "')", find =>
                {
                    var grid = PatientScreen.Find<DataGridView>(find, g => true);
                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        // Each grid row is bound to a DataRowView; the row is matched by its PKUid
                        // column.
                        if ((Guid)((System.Data.DataRowView)row.DataBoundItem)["PKUid"] == medicationListUid)
                        {
                            // Setting the current cell selects the row that OK then confirms.
                            grid.CurrentCell = row.Cells[0];
                        }
                    }
                }, "Find"));
                // After the pick, the doctor's cell holds only the chosen document, in place of
                // "Problems; Referral letter".
                Assert.Contains("<td>Dr Rel " + patient + "</td><td>Medication list " + patient + "</td>", (string)summary.Run("cyviRix.PatientProviderRelationSummary.GetHTML()"));

                // Called with the doctor's uid plus "-d"; the next lines show it clears only the
                // doctor's documents.
                Assert.Equal(true, summary.Run("cyviRix.PatientProviderRelationSummary.RemoveButton('" + doctorUid + "-d')"));
                // An empty document cell is written as &nbsp;.
                Assert.Contains("<td>Dr Rel " + patient + "</td><td>&nbsp;</td>", (string)summary.Run("cyviRix.PatientProviderRelationSummary.GetHTML()"));
                Assert.Contains("<td>Imaging Center</td><td>Patient summary</td>", (string)summary.Run("cyviRix.PatientProviderRelationSummary.GetHTML()"));
            }
        }

        /// <summary>A node of a document plan group, of the kind <paramref name="kind"/>, shown and in use.</summary>
        private static Guid AddPlanNode(ObjectContext context, Guid group, string kind)
        {
            // A settings object is made here only for its BusinessObjectUid, which the node link
            // needs.
            BusinessObjectSettings settings = context.CreateObject<BusinessObjectSettings>();
            RelDpnGroupDpnNode node = context.CreateObject<RelDpnGroupDpnNode>();
            node.DpnGroupUid = group;
            // The kind string is parsed as the node's uid.
            node.DpnNodeUid = new Guid(kind);
            node.BusinessObjectUid = settings.BusinessObjectUid;
            // Returns the link's uid, which the plan XML refers to as RelDpnGroupDpnNodeUid.
            return node.RelDpnGroupDpnNodeUid;
        }

        [Fact]
        public void PlanDocumentsBelongToTheProcedureWhosePlanChoseThem()
        {
            // Node kinds passed to AddPlanNode: choices under the first carry the doctor's uid,
            // and choices under the second carry template uids.
            const string recipientNode = "65761A3B-1231-4ED2-ABF5-B40666BF2A02";
            const string formattingModelNode = "F530A606-9135-4052-B8CB-057B15C6BB96";
            PatientScreen.Login();
            Guid visitUid = Guid.Empty, doctorUid = Guid.Empty, firstProcedure = Guid.Empty;
            PatientScreen.AddPatient("Planned", (context, uid) =>
            {
                Visit visit = context.CreateObject<Visit>();
                visit.PatientUid = uid;
                visitUid = visit.VisitUid;
                Person doctor = context.CreateObject<Person>();
                doctor.FullName = "Dr Plan";
                doctorUid = doctor.PersonUid;
                new ObjectFactory<Provider>(context).CreateObject(doctorUid);
                PatientProviderRelationship referring = context.CreateObject<PatientProviderRelationship>();
                referring.PatientUid = uid;
                referring.ProviderUid = doctorUid;
                ListFormattingTemplate letter = new ListFormattingTemplateFactory(context).CreateObject();
                letter.Name = "Lab letter";
                // The letter's root type is VisitProcedure and the note's is Visit; the asserts at
                // 425 and 426 expect the letter held by the first procedure and the note by the
                // visit.
                letter.RootObjectType = "VisitProcedure";
                ListFormattingTemplate note = new ListFormattingTemplateFactory(context).CreateObject();
                note.Name = "Visit note";
                note.RootObjectType = "Visit";

                // The first procedure's plan sends the letter and the visit's note to the doctor; the second's names the
                // doctor only, who was sent two other documents under it.
                Guid firstGroup = Guid.NewGuid(), secondGroup = Guid.NewGuid();
                // {0} is the link uid from AddPlanNode and {1} is the chosen object's uid.
                string choice = "<Node RelDpnGroupDpnNodeUid='{0}'><Choice FindUid='{1}'/></Node>";
                VisitProcedure first = context.CreateObject<VisitProcedure>();
                first.VisitUid = visit.VisitUid;
                first.DpnGroupUid = firstGroup;
                // Replace acts on the second Format alone, adding a second Choice to that node:
                // one Choice for the letter and one for the note.
                first.DpnXml = "<Dpn>" + string.Format(choice, AddPlanNode(context, firstGroup, recipientNode), doctorUid)
                    + string.Format(choice, AddPlanNode(context, firstGroup, formattingModelNode), letter.FormattingTemplateUid).Replace("</Node>", "<Choice FindUid='" + note.FormattingTemplateUid + "'/></Node>") + "</Dpn>";
                firstProcedure = first.VisitProcedureUid;
                VisitProcedure second = context.CreateObject<VisitProcedure>();
                second.VisitUid = visit.VisitUid;
                second.DpnGroupUid = secondGroup;
                // The second plan names the doctor but chooses no documents.
                second.DpnXml = "<Dpn>" + string.Format(choice, AddPlanNode(context, secondGroup, recipientNode), doctorUid) + "</Dpn>";
                RelDpnGroupOrderAction send = context.CreateObject<RelDpnGroupOrderAction>();
                send.DpnGroupUid = secondGroup;
                // A send-document order action for the second group, under which two documents
                // were sent.
                send.ProductParameterUid = SystemGuid.ProductParameterDPNActionSendDocument;
                foreach (Guid sent in new[] { Guid.NewGuid(), Guid.NewGuid() })
                {
                    VisitProcedureOrderAction action = context.CreateObject<VisitProcedureOrderAction>();
                    action.VisitProcedureUid = second.VisitProcedureUid;
                    action.RelDpnGroupOrderActionUid = send.RelDpnGroupOrderActionUid;
                    action.FailureOrderActionType = FailureOrderActionType.Success;
                    // The two sent documents have fresh uids that match no template; the cell
                    // expected at 422 lists only the first plan's two documents.
                    action.OrderActionXml = "<OrderAction><SendDocumentRecipientUid>" + doctorUid + "</SendDocumentRecipientUid><FormattingModelCDAUid>" + sent + "</FormattingModelCDAUid></OrderAction>";
                }
            });

            ControlVisitCheckout checkout = null;
            Form form = PatientScreen.Start(() =>
            {
                checkout = new ControlVisitCheckout(new VisitFactory(PrmApplication.ApplicationContext.CreateDefaultObjectContext()).FindObject(visitUid));
                return checkout.ShowPatientProviderSummary();
            });
            using (var summary = new PatientScreen(form, ((PrmFormBrowser)form).WebBrowser))
            {
                Assert.Contains("<td>Dr Plan</td><td>Lab letter; Visit note</td>", (string)summary.Run("cyviRix.PatientProviderRelationSummary.GetHTML()"));

                // The doctor's recipient entry and its document list.
                var documents = checkout.SummaryRecipientProviderList.Find(r => r.RecipientProviderUid == doctorUid).FormattingCDADocumentList;
                Assert.Equal(firstProcedure, documents.Single(d => d.Name == "Lab letter").ContainerUid);
                Assert.Equal(visitUid, documents.Single(d => d.Name == "Visit note").ContainerUid);
            }
        }
    }
}
