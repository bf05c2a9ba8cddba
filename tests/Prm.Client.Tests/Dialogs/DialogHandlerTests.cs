/*
 * Tests for the web-page dialog handlers. Most tests log in and add rows with Insert, keeping the
 * Guids it returns. Each then builds a form or control whose page is served by an external
 * handler, and runs the handler's statements with Run against that control's browser. The tests
 * check the XML or HTML that comes back, or the object that Run returns. Where a handler's HTML
 * method takes XML, the XML is first produced by the handler's own XML method and passed in
 * through Literal. Where the code under test opens a dialog, WhenOpen registers a callback before
 * the triggering call, and the action it returns is invoked after that call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using cyviRix.Framework.Utility;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Form;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Demographics;
using cyviRix.Prm.Client.UI.Billing;
using cyviRix.Prm.Client.UI.PaymentEntry;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using cyviRix.Prm.Client.Web.External;
using Neo.Core;
using Xunit;
using static Prm.Client.Tests.Dialogs.DialogSession;

namespace Prm.Client.Tests.Dialogs
{
    /// <summary>The dialog handlers (combined services, EPCS, popup, reconciliation detail, batch errors, duplicate persons) from their hosts.</summary>
    [Collection("WinForms")]
    public class DialogHandlerTests
    {
        /// <summary>
        /// The Provider is created on the new person. Callers load it by the person's Guid, which
        /// is what this returns.
        /// </summary>
        private static Guid AddProvider(string first, string last)
        {
            Guid person = Insert(typeof(Person), "FirstName", first, "LastName", last);
            Insert(typeof(Provider), "PersonUid", person);
            return person;
        }

        [Fact]
        public void CombinedServicesListEachChangedTargetWithItsSourcesAsXmlAndHtml()
        {
            LogIn();
            Guid patient = Insert(typeof(Person), "FirstName", "Pat", "LastName", "Smith");
            Guid account = Insert(typeof(Account), "Name", "Smith Family", "PersonUid", patient);
            Guid provider = AddProvider("Ann", "Doe");
            Guid site = Insert(typeof(ListServiceSite), "Name", "Main Clinic");
            Guid center = Insert(typeof(ListFinancialCenter), "Name", "North");
            Guid office = Insert(typeof(ListProcedure), "Code", "99214");
            Guid injection = Insert(typeof(ListProcedure), "Code", "96372");
            var date = new DateTime(2026, 3, 2);
            // All superbills share the account, site, claiming provider and service date. Only the
            // external ID and the financial center vary.
            Func<string, Guid, Guid> superbill = (externalId, financialCenter) => Insert(typeof(Superbill), "ExternalID", externalId, "ServiceDateStart", date,
                "AccountUid", account, "FinancialCenterUid", financialCenter, "ServiceSiteUid", site, "ClaimingProviderUid", provider);
            // Modifier2 gets "59" only when a Modifier1 is given, so a procedure with "25" reads
            // "25,59".
            Func<Guid, Guid, decimal, string, Guid> procedure = (bill, code, charge, modifier) => Insert(typeof(SuperbillProcedure), "SuperbillUid", bill,
                "ProcedureUid", code, "Units", 1m, "TotalCharge", charge, "Modifier1", modifier, "Modifier2", modifier == null ? null : "59");
            Guid[] bills = { superbill("1001", center), superbill("1002", center), superbill("1003", Guid.Empty), superbill("1004", center), superbill("1005", center) };
            // The charges are 150, 0, 40, 25 and 10 for bills 1001 to 1005.
            Guid[] procedures = { procedure(bills[0], office, 150m, "25"), procedure(bills[1], office, 0m, null), procedure(bills[2], injection, 40m, null),
                procedure(bills[3], injection, 25m, null), procedure(bills[4], office, 10m, null) };

            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                Func<int, SuperbillProcedure> load = i => context.GetObjectFromTable<SuperbillProcedure>(procedures[i]);
                // Raising the charges of procedures 0 and 2 (150 to 190 and 40 to 65) makes bills
                // 1001 and 1003 the changed targets. Bill 1005's charge is left alone.
                load(0).TotalCharge = 190m;
                load(2).TotalCharge = 65m;
                // Bills 1001 and 1005 both absorb procedure 1, from bill 1002. Bill 1003 absorbs
                // procedure 3, from bill 1004.
                var combined = new List<CombinedServicesHelper.CombinedSuperbill>
                {
                    new CombinedServicesHelper.CombinedSuperbill(load(0).Superbill, new List<SuperbillProcedure> { load(1) }),
                    new CombinedServicesHelper.CombinedSuperbill(load(4).Superbill, new List<SuperbillProcedure> { load(1) }),
                    new CombinedServicesHelper.CombinedSuperbill(load(2).Superbill, new List<SuperbillProcedure> { load(3) }),
                };
                using (var form = new FormCombineServicesMessage(combined))
                {
                    var page = form.WebBrowser.axWebBrowser;
                    string xml = (string)Run(page, "cyviRix.CombineServicesMessageHandler.GetCombineServicesMessageXml()");
                    var dom = new XmlDocument();
                    dom.LoadXml(xml);
                    XmlNodeList rows = dom.DocumentElement.ChildNodes;
                    // Four rows: the two changed targets, 1001 and 1003, and the two sources, 1002
                    // and 1004. Source 1002 is listed once although two combinations name it, and
                    // the unchanged 1005 gets no row.
                    Assert.Equal(4, rows.Count);
                    string shortDate = date.ToShortDateString();
                    // A target row leaves its source fields empty and joins the modifiers with a
                    // comma. The account reads as the person's name with the account name in
                    // parentheses.
                    Assert.Equal("<CombinedSuperbillConfirmationRow TargetExternalID=\"1001\" ProcedureCode=\"99214\" FinancialCenter=\"North\" ServiceSite=\"Main Clinic\" Provider=\"Ann Doe\" Modifiers=\"25,59\" Units=\"1\" ServiceDate=\"" + shortDate + "\" PatientAccount=\"Pat Smith (Smith Family)\" SourceExternalID=\"\" SourceZerod=\"\" />", rows[0].OuterXml);
                    // A source row leaves the target ID empty. SourceZerod is "Y" because
                    // procedure 1's charge is 0.
                    Assert.Equal(new[] { "", "1002", "Y" }, new[] { rows[1].Attributes["TargetExternalID"].Value, rows[1].Attributes["SourceExternalID"].Value, rows[1].Attributes["SourceZerod"].Value });
                    // Bill 1003 was given Guid.Empty as its financial center, so that field comes
                    // out empty.
                    Assert.Equal(new[] { "1003", "", "96372" }, new[] { rows[2].Attributes["TargetExternalID"].Value, rows[2].Attributes["FinancialCenter"].Value, rows[2].Attributes["ProcedureCode"].Value });
                    // Source 1004 keeps its charge of 25, so SourceZerod is "N".
                    Assert.Equal(new[] { "1004", "N" }, new[] { rows[3].Attributes["SourceExternalID"].Value, rows[3].Attributes["SourceZerod"].Value });

                    string html = (string)Run(page, "cyviRix.CombineServicesMessageHandler.GetCombineServicesMessageHtml(" + Literal(xml) + ")");
                    Assert.Contains("<td>1001</td><td /><td>99214</td><td>25,59</td>", html);
                    Assert.Contains("<td /><td>1002</td><td>99214</td>", html);
                    Assert.Contains("Pat Smith (Smith Family)", html);
                    // Splitting on "<td>Yes</td>" gives two parts only when the text occurs once,
                    // here for the single zeroed source, 1002.
                    Assert.Equal(2, html.Split(new[] { "<td>Yes</td>" }, StringSplitOptions.None).Length);
                }
            }
        }

        [Fact]
        public void RevokeEpcsShowsTheSigningPageOrTheFirstMissingField()
        {
            LogIn();
            Guid person = AddProvider("Ann", "Doe");
            using (var form = new PrmFormBrowser())
            {
                Provider provider = form.ObjectContext.GetObjectFromTable<Provider>(person);
                // The control takes the host form, the provider, the email and the number shown on
                // the page.
                var control = new ControlePrescribeRevokeEPCS(form, provider, "ann@clinic.test", "AD1234567");
                form.Controls.Add(control);
                var page = control.Browser.axWebBrowser;

                string html = (string)Run(page, "cyviRix.ePrescribeRevokeEPCS.GetHTML()");
                Assert.Contains("<b>Revoke EPCS for Provider:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>Ann Doe</td>", html);
                Assert.Contains(">ann@clinic.test</td>", html);
                Assert.Contains(">AD1234567</td>", html);
                // The signing element names the script member that holds the vouch signer.
                Assert.Contains("data-signer='cyviRix.ePrescribeRevokeEPCS.EPCSNetVouch'", html);
                // Assert.Same requires the script to hand back the control's own
                // EPCSNetRevokeVouch instance.
                Assert.Same(control.EPCSNetRevokeVouch, Run(page, "cyviRix.ePrescribeRevokeEPCS.EPCSNetVouch"));

                var ampersand = new ControlePrescribeRevokeEPCS(form, provider, "ann&bo@clinic.test", "AD1234567");
                form.Controls.Add(ampersand);
                // An ampersand in the email must be HTML-encoded on the page.
                Assert.Contains(">ann&amp;bo@clinic.test</td>", (string)Run(ampersand.Browser.axWebBrowser, "cyviRix.ePrescribeRevokeEPCS.GetHTML()"));

                var noEmail = new ControlePrescribeRevokeEPCS(form, provider, "", "AD1234567");
                form.Controls.Add(noEmail);
                // With an empty email, the page is only the caption naming the missing field.
                Assert.Equal("<br/><br/><br/><div class='caption'>Provider Email required to revoke EPCS</div>", Run(noEmail.Browser.axWebBrowser, "cyviRix.ePrescribeRevokeEPCS.GetHTML()"));
            }
        }

        [Fact]
        public void EnableEpcsShowsBothSignaturesOrTheFirstMissingField()
        {
            LogIn();
            Guid person = AddProvider("Bo", "Lee");
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            using (var form = new PrmForm())
            {
                Provider provider = context.GetObjectFromTable<Provider>(person);
                var control = new ControlePrescribeEnableEPCS(form, provider, "bo@clinic.test", "BL7654321");
                form.Controls.Add(control);
                var page = control.Browser.axWebBrowser;

                string html = (string)Run(page, "cyviRix.ePrescribeEnableEPCS.GetHTML()");
                Assert.Contains("<b>Enable EPCS for Provider:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>Bo Lee</td>", html);
                Assert.Contains(">bo@clinic.test</td>", html);
                Assert.Contains(">BL7654321</td>", html);
                // The vouch signer's element must come before the provider's signer in the page.
                Assert.True(html.IndexOf("data-signer='cyviRix.ePrescribeEnableEPCS.EPCSNetVouch'") < html.IndexOf("data-signer='cyviRix.ePrescribeEnableEPCS.EPCSNetProvider'"));
                // The script must hand back the control's own EPCSNetSignerProvider instance.
                Assert.Same(control.EPCSNetSignerProvider, Run(page, "cyviRix.ePrescribeEnableEPCS.EPCSNetProvider"));

                var noDea = new ControlePrescribeEnableEPCS(form, provider, "bo@clinic.test", null);
                form.Controls.Add(noDea);
                // With a null number and a present email, the caption names the DEA number.
                Assert.Equal("<br/><br/><br/><div class='caption'>Provider DEA Number required to enable EPCS</div>", Run(noDea.Browser.axWebBrowser, "cyviRix.ePrescribeEnableEPCS.GetHTML()"));
            }
        }

        [Fact]
        public void PopupBrowserShowsItsFormsHtml()
        {
            using (var form = new FormPopupBrowser("Details", "<p>Balance due: $12.50</p>"))
            {
                // No log-in is needed: the handler returns the HTML given to the form unchanged.
                Assert.Equal("<p>Balance due: $12.50</p>", Run(form.WebBrowser.axWebBrowser, "cyviRix.PopupBrowser.GetHTML()"));
            }
        }

        [Fact]
        public void ReconciliationDetailShowsTheEnclosingViewsHtmlAndNothingWithoutAView()
        {
            LogIn();
            // The attachment row carries the file name, content type and a size of 2048, which the
            // page shows as "2048 bytes".
            Guid document = Insert(typeof(Attachment), "FileName", "Referral CCD.xml", "AttachmentContentType", ".xml", "AttachmentContentSize", 2048);
            using (var form = new PrmFormBrowser())
            {
                var view = new ReconcileHistoryDocumentInformationView(form, form.ObjectContext.GetObjectFromTable<Attachment>(document));
                form.Controls.Add(view);
                string html = (string)Run(view.Browser.axWebBrowser, "cyviRix.DocumentInformationViewDetail.GetHTML()");
                Assert.Contains("Referral CCD.xml", html);
                Assert.Contains("2048 bytes", html);

                form.WebBrowser.AddExternalHandler(new DocumentInformationViewDetail(form, form.WebBrowser));
                // The same handler on the form's own browser, which is not a reconciliation view,
                // gives null.
                Assert.Null(Run(form.WebBrowser.axWebBrowser, "cyviRix.DocumentInformationViewDetail.GetHTML()"));
            }
        }

        [Fact]
        public void BatchCompletionErrorsShowAsHtmlAndADepositLinkOpensTheDeposit()
        {
            LogIn();
            Guid deposit = Insert(typeof(Deposit), "Description", "Lockbox 14", "DepositDate", new DateTime(2026, 4, 1));
            // One error entry carries the deposit's uid, its batch name and the message.
            string errors = "<CompleteBatchErrors><Error DepositUid=\"" + deposit + "\" Batch=\"Lockbox 14\" Message=\"Payment not fully applied\"/></CompleteBatchErrors>";
            using (var form = new FormCompleteBatchError(errors))
            {
                var page = form.WebBrowser.axWebBrowser;
                string xml = (string)Run(page, "cyviRix.CompleteBatchExternalHandler.GetCompleteBatchErrorXml()");
                string html = (string)Run(page, "cyviRix.CompleteBatchExternalHandler.GetCompleteBatchErrorHtml(" + Literal(xml) + ")");
                // Each error links to HandleDepositClick with the deposit's uid.
                Assert.Contains("cyviRix.CompleteBatchExternalHandler.HandleDepositClick('" + deposit + "')", html);
                Assert.Contains(">Lockbox 14</a></td><td>Payment not fully applied</td>", html);

                Deposit opened = null;
                // The callback records the deposit that the opened editor's ControlDepositARP
                // holds, then closes the editor.
                Action done = WhenOpen<FormEdit>(dialog =>
                {
                    opened = ((ControlDepositARP)dialog.PrmDOUserControl).Deposit;
                    dialog.Close();
                });
                Run(page, "cyviRix.CompleteBatchExternalHandler.HandleDepositClick('" + deposit + "')");
                done();
                // The deposit is compared through its row's boxed Guid.
                Assert.Equal(deposit, opened.Row["DepositUid"]);
                Assert.Equal("Lockbox 14", opened.Description);
            }
        }

        [Fact]
        public void DuplicatePersonsListAsHtmlAndChoosingOneHandsItToThePersonControl()
        {
            LogIn();
            // Two persons share the typed name, and a third differs only in first name and must
            // not be listed.
            Guid first = Insert(typeof(Person), "FirstName", "Jane", "LastName", "Roe");
            Guid second = Insert(typeof(Person), "FirstName", "Jane", "LastName", "Roe");
            Insert(typeof(Person), "FirstName", "June", "LastName", "Roe");
            var control = new ControlPerson();
            // The typed person is created in the control's own object context but is not saved.
            Person typed = new PersonFactory(control.ObjectContext).CreateObject();
            typed.FirstName = "Jane";
            typed.LastName = "Roe";
            control.Person = typed;
            using (var editor = new FormEdit("Person", Guid.Empty, control))
            {
                editor.Show();
                string html = null;
                Action done = WhenOpen<FormDuplicatePerson>(dialog =>
                {
                    var page = dialog.WebBrowser.axWebBrowser;
                    string xml = (string)Run(page, "cyviRix.DuplicatePersonExternalHandler.GetDuplicatePersonXml()");
                    html = (string)Run(page, "cyviRix.DuplicatePersonExternalHandler.GetDuplicatePersonHtml(" + Literal(xml) + ")");
                    Run(page, "cyviRix.DuplicatePersonExternalHandler.HandleClick('" + second + "')");
                });
                // The duplicate check opens FormDuplicatePerson. The callback reads its pages and
                // chooses the second match.
                control.CheckDuplicatePersons();
                done();

                Assert.Contains("HandleClick('" + first + "')", html);
                Assert.Contains("HandleClick('" + second + "')", html);
                // Split yields one more part than there are occurrences, so subtracting 1 counts
                // two listed matches.
                Assert.Equal(2, html.Split(new[] { ">Roe, Jane</a>" }, StringSplitOptions.None).Length - 1);
                Assert.DoesNotContain("June", html);
                // Choosing a match replaces the control's person with the saved person that was
                // picked.
                Assert.Equal(second, control.Person.Row["PersonUid"]);
                // Detached means the typed person's row is no longer in any table.
                Assert.Equal(System.Data.DataRowState.Detached, typed.Row.RowState);
            }
        }

        [Fact]
        public void DuplicatePersonsAreFoundThroughAPatientEditorAndAnOwnerWithoutOneIsRefused()
        {
            LogIn();
            Guid existing = Insert(typeof(Person), "FirstName", "Max", "LastName", "Hale");
            // The person control here sits inside a patient editor, which is hosted by a plain
            // PrmForm.
            var patientEditor = new ControlEditPatient();
            Person typed = new PersonFactory(patientEditor.ControlPerson.ObjectContext).CreateObject();
            typed.FirstName = "Max";
            typed.LastName = "Hale";
            patientEditor.ControlPerson.Person = typed;
            using (var owner = new PrmForm())
            {
                owner.Controls.Add(patientEditor);
                owner.Show();
                string xml = null;
                Action done = WhenOpen<FormDuplicatePerson>(dialog =>
                {
                    xml = (string)Run(dialog.WebBrowser.axWebBrowser, "cyviRix.DuplicatePersonExternalHandler.GetDuplicatePersonXml()");
                    dialog.Close();
                });
                patientEditor.ControlPerson.CheckDuplicatePersons();
                done();
                // The XML must list the existing person by uid.
                Assert.Contains("PersonUid=\"" + existing + "\"", xml);
            }

            using (var owner = new PrmForm())
            using (var dialog = new FormDuplicatePerson { Owner = owner })
            {
                // A dialog whose owner holds no person control refuses the request, and Run passes
                // the ApplicationException through.
                Assert.Throws<ApplicationException>(() => Run(dialog.WebBrowser.axWebBrowser, "cyviRix.DuplicatePersonExternalHandler.GetDuplicatePersonXml()"));
            }
        }
    }
}
