/*
 * Tests the patient summary panel by running cyviRix.PatientInformation page-script statements in
 * its browser and checking the HTML they return and the forms they open. OpenPanel opens the panel
 * directly for a patient and appointment, and one test reaches it through a desktop link instead.
 * AddPatientWithAccount seeds a patient with section rows, an email address, a corporate
 * responsible party on the account, an unlinked pharmacy, an appointment a week ahead, and two
 * integration partners marked as active HIEs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.UI.Mobile.PatientInformation;
using cyviRix.Prm.WebBrowser;
using Neo.Core;
using Prm.Client.Tests.Desktop;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>The patient summary panel (cyviRix.PatientInformation), opened as the desktop's patient links open it.</summary>
    [Collection("WinForms")]
    public class PatientInformationTests
    {
        private static PatientScreen OpenPanel(Guid patient, Guid appointment)
        {
            // The options name both the patient and the appointment; the visit and account uids
            // are left empty.
            Form form = PatientScreen.Start(() => ControlMobileBrowser.Start(null, EmbeddedBrowserEngine.Internet_Explorer, "Patient Information",
                new object[] { new OptionsDto { PatientUid = patient, AppointmentUid = appointment, VisitUid = Guid.Empty, AccountUid = Guid.Empty } }, typeof(FormClose)));
            // The panel's browser is the PrmWebBrowser whose Tag is the form, found on the form's
            // thread.
            return new PatientScreen(form, Ui.On(form, () => PatientScreen.Find<PrmWebBrowser>(form, b => b.Tag == form)));
        }

        private static Guid AddPatientWithAccount(string name, out Guid appointment)
        {
            // A local is needed because C# doesn't let a lambda use an out parameter; it is copied
            // out after AddPatient returns.
            Guid appointmentUid = Guid.Empty;
            Guid patient = PatientScreen.AddPatient(name, (context, uid) =>
            {
                DemographicsTests.AddSectionRows(context, uid);
                Person person = new PersonFactory(context).FindObject(uid);
                person.Email1 = "ann@example.org";
                Corporation payer = context.CreateObject<Corporation>();
                payer.Name = "Payer Co";
                payer.PrimaryContact = "Pat Payer";
                payer.Phone1Number = "555-0300";
                // This pharmacy is not linked to the patient, so the summary must not list it.
                context.CreateObject<ListPharmacy>().Name = "Not Her Drugs";
                AccountResponsibleParty party = context.CreateObject<AccountResponsibleParty>();
                party.Name = "Payer Co";
                party.CorporationUid = payer.CorporationUid;
                // The account of the new patient, which gets the corporate responsible party.
                Account account = new AccountFactory(context).FindFirst("PersonUid = {0}", uid);
                account.AccountResponsiblePartyUid = party.AccountResponsiblePartyUid;
                Appointment visit = context.CreateObject<Appointment>();
                visit.PatientUid = uid;
                visit.AccountUid = account.AccountUid;
                // Seven days ahead, so it is listed under Future Appointments as "- Follow-up".
                visit.StartDateTime = DateTime.Today.AddDays(7);
                ListAppointmentType type = new ObjectFactory<ListAppointmentType>(context).CreateObject();
                type.Name = "Follow-up";
                visit.AppointmentTypeUid = type.AppointmentTypeUid;
                appointmentUid = visit.AppointmentUid;
                foreach (Guid partner in new[] { SystemGuid.ListIntegrationPartnerCommonWellUid, SystemGuid.ListIntegrationPartnerSureScriptsNRLEUid })
                {
                    // Each partner is created with its fixed uid only if it is missing, so running
                    // the tests again adds no duplicates.
                    if (new ObjectFactory<ListIntegrationPartner>(context).FindObject(partner) == null)
                    {
                        ListIntegrationPartner hie = new ObjectFactory<ListIntegrationPartner>(context).CreateObject(partner);
                        hie.IsHIE = true;
                        hie.Active = true;
                    }
                }
            });
            appointment = appointmentUid;
            return patient;
        }

        [Fact]
        public void DesktopLinkShowsThePatientWithTheAppointmentsAccountAndOpensItsPartnerPages()
        {
            FormDesktop desktop = DesktopPanelTests.OpenDesktop();
            try
            {
                Guid appointment;
                Guid patient = AddPatientWithAccount("Summary", out appointment);
                // Runs the same script call that a patient link on the desktop makes, in the
                // desktop's message panel.
                DesktopPanelTests.Run(DesktopPanelTests.Panel<ControlDesktopMessage>(desktop), "cyviRix.Common.NavigateToPatientInformation('" + patient + "', '" + appointment + "')");
                Form form = DesktopPanelTests.WaitForForm<FormClose>(f => f.Text == "Patient Information");
                var panel = new PatientScreen(form, Ui.On(form, () => PatientScreen.Find<PrmWebBrowser>(form, b => b.Tag == form)));
                // The page's script hands the handler the query string of its address.
                string query = Ui.On(form, () => panel.Browser.axWebBrowser.Url.Query.Substring(1));
                string html = (string)panel.Run("cyviRix.PatientInformation.GetHTML('" + query + "')");

                Assert.Contains("openPatient('" + patient + "')\" href=\"javascript:void(0)\">Ann Summary</a>", html);
                Assert.Contains("1 Main St<br>Springfield, IL 62701</a>", html);
                Assert.Contains("<td>555-0199 (Cell)</td>", html);
                Assert.Contains("Email 1:</td><td><a target=\"_blank\" href=\"mailto:ann@example.org\">", html);
                Assert.Contains("<td>Responsible Party:</td><td>Payer Co</td>", html);
                Assert.Contains("Primary Contact:</td><td>Pat Payer</td>", html);
                Assert.Contains("<td>Current Employer:</td><td>Acme Mills</td>", html);
                Assert.Contains("<td>Bob Contact</td>", html);
                Assert.Contains("Corner Drugs<br></td>", html);
                // The unlinked pharmacy from AddPatientWithAccount is absent.
                Assert.DoesNotContain("Not Her Drugs", html);
                Assert.Contains("<td>Future Appointments:</td>", html);
                Assert.Contains(" - Follow-up<br>", html);
                Assert.Contains("openCommonWell()", html);
                Assert.DoesNotContain("openSurescripts()", html);

                foreach (string partner in new[] { "CommonWell", "Surescripts" })
                {
                    // Each partner's Open call opens a form titled after it, whose browser URL
                    // contains the partner's name in lower case and the patient's uid.
                    panel.Run("cyviRix.PatientInformation.Open" + partner + "('" + query + "')");
                    Form page = DesktopPanelTests.WaitForForm<Form>(f => f.Text.StartsWith(partner));
                    string url = Ui.On(page, () => page.Controls.OfType<ControlMobileBrowser>().Single().Browser.Url);
                    Assert.Contains(partner.ToLowerInvariant(), url);
                    Assert.Contains("&PatientUid=" + patient, url);
                    DesktopPanelTests.Close(page);
                }
                panel.Dispose();
            }
            finally
            {
                // Closed in finally so that a failed assert doesn't leave the desktop open.
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void PanelWithoutAnAccountOrPatient()
        {
            PatientScreen.Login();
            Guid appointment;
            Guid patient = AddPatientWithAccount("NoAccount", out appointment);
            using (PatientScreen panel = OpenPanel(patient, appointment))
            {
                // With only PatientUid in the query, the panel shows the patient but no
                // responsible party.
                string html = (string)panel.Run("cyviRix.PatientInformation.GetHTML('PatientUid=" + patient + "')");
                Assert.Contains(">Ann NoAccount</a>", html);
                Assert.DoesNotContain("Responsible Party:", html);

                // With only AppointmentUid, GetHTML returns this message instead of HTML.
                Assert.Equal("Could not locate the patientUid", panel.Run("cyviRix.PatientInformation.GetHTML('AppointmentUid=" + appointment + "')"));
            }
        }

        [Fact]
        public void PanelOpensThePatientEditor()
        {
            PatientScreen.Login();
            Guid appointment;
            Guid patient = AddPatientWithAccount("Linked", out appointment);
            using (PatientScreen panel = OpenPanel(patient, appointment))
            {
                // The editor dialog opened by the call gets a new email address on the person it
                // edits.
                panel.RunWithDialog<FormEdit>("cyviRix.PatientInformation.OpenPatient('" + patient + "')",
                    dialog => PatientScreen.Edited<Person>(dialog).Email1 = "linked@example.org");
                // Exactly one saved Person row has the new email address.
                Assert.Single(PatientScreen.Rows("Person", "PersonUid = '" + patient + "' AND Email1 = 'linked@example.org'"));
            }
        }
    }
}
