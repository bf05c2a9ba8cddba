/*
 * Tests the patient demographics page as a user reaches it: through the debug window's Patient
 * Demographics button and the patient find. FindFromDebugWindow starts the debug window on its own
 * thread. It clicks the button, answers or cancels the find, and waits until the demographics
 * window has run its "init1" script. It hands that window to the caller as a PatientScreen and
 * closes every window in its finally block. The other tests check the window title, a cancelled
 * find, the XML each section returns for rows added by AddSectionRows, and the error a section
 * returns when it cannot be built.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.HarmonyCares;
using Neo.Core;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>The patient demographics page (cyviRix.Patient) behind the licence check, as a new user finds and uses it.</summary>
    [Collection("WinForms")]
    public class DemographicsTests
    {
        /// <summary>
        /// Clicks the debug window's Patient Demographics button and picks the patient in the find (or cancels it);
        /// <paramref name="answer"/>, when given, answers the find instead and gives the patient whose demographics
        /// open. <paramref name="use"/> gets the demographics opened before they and the windows close.
        /// </summary>
        internal static PrmFormBrowser FindFromDebugWindow(Guid patient, bool cancel, Func<Form, Guid> answer = null, Action<PatientScreen> use = null)
        {
            // Clearing the main form first lets the wait below see when the debug window registers
            // itself.
            PrmApplication.ApplicationContext.SetMainForm(null);
            // The debug window runs on another thread, so every touch of it or its windows goes
            // through BeginInvoke or Ui.On.
            Form debug = PrmForm.ReturnStartThreadedForm("Prm.Client.FormMainDebug", null);
            Ui.WaitUntil(() => PrmApplication.ApplicationContext.MainForm != null);
            try
            {
                // BeginInvoke queues the click without waiting for it, so the test can go on to
                // answer the find the click opens.
                debug.BeginInvoke(new MethodInvoker(() => ((Button)debug.Controls["buttonPatient"]).PerformClick()));
                Form find = null;
                // Polls the open forms, on the debug window's thread, until a visible patient find
                // appears; find is set inside the lambda.
                Ui.WaitUntil(() => Ui.On(debug, () => (find = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == "FormFindPatient" && f.Visible)) != null));
                if (answer != null)
                {
                    // The caller's answer drives the find itself and names the patient whose
                    // window is then expected.
                    patient = answer(find);
                }
                else
                {
                    Ui.On(find, () =>
                    {
                        // As a user, the test searches for the patient's caption first, so the grid need not
                        // scroll to the row (Mono's scrolling can wait for an X event that another UI thread took).
                        var rows = (DataView)Ui.Find<DataGridView>(find).DataSource;
                        // The patient's caption is taken from the grid's data source, then
                        // searched, so the grid holds that patient's row.
                        var grid = Search(find, (string)rows.Cast<DataRowView>().Single(r => (Guid)r["PersonUid"] == patient)["Caption"]);
                        DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (Guid)((DataRowView)r.DataBoundItem)["PersonUid"] == patient);
                        grid.CurrentCell = row.Cells[0];
                        // The same selection ends with either Cancel or OK, as asked.
                        PatientScreen.Find<Button>(find, b => b.Text == (cancel ? "Cancel" : "OK")).PerformClick();
                    });
                }
                // The find is disposed once it closes, so this waits for the click to finish.
                Ui.WaitUntil(() => find.IsDisposed);
                // The demographics window is found among the open forms by its PatientUid.
                Func<PrmFormBrowser> demographics = () => Ui.On(debug, () => Application.OpenForms.OfType<PrmFormBrowser>().FirstOrDefault(f => f.PatientUid == patient));
                if (!cancel)
                {
                    // The wait ends only when the window exists and its page has run "init1";
                    // after a cancel it is skipped and no window is expected.
                    Ui.WaitUntil(() => demographics() != null && Ui.On(debug, () => demographics().WebBrowser.axWebBrowser.Document?.InvokedScripts.Contains("init1") == true));
                }
                PrmFormBrowser opened = demographics();
                if (opened != null)
                {
                    // The PatientScreen is disposed after use and before the windows close in the
                    // finally block.
                    using (var screen = new PatientScreen(opened, opened.WebBrowser))
                    {
                        use?.Invoke(screen);
                    }
                }
                return opened;
            }
            finally
            {
                // Runs even when an assertion fails, so no window stays open for the next test.
                DebugWindowTests.CloseAll(debug);
            }
        }

        /// <summary>Types the text into the find's search box and clicks Search, on the find's thread; gives the find's grid.</summary>
        internal static DataGridView Search(Form find, string text)
        {
            // Text and Find are called straight on the find's controls, so callers must already be
            // on the find's thread.
            PatientScreen.Text(find, "textSearch").Text = text;
            PatientScreen.Find<Button>(find, b => b.Name == "buttonSearch").PerformClick();
            return Ui.Find<DataGridView>(find);
        }

        [Fact]
        public void PatientDemographicsButtonFindsThePatientAndOpensTheDemographics()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Finder");

            PrmFormBrowser form = FindFromDebugWindow(patient, false);

            Assert.NotNull(form);
            // The title joins name, DOB in the current culture's short date format, and MRN, with
            // two spaces before DOB and before MRN.
            Assert.Equal("Patient Demographics - Ann Finder  DOB: " + new DateTime(1970, 5, 4).ToShortDateString() + "  MRN: MRN-Finder", form.Text);
            Assert.Contains("init1", form.WebBrowser.axWebBrowser.Document.InvokedScripts);
        }

        [Fact]
        public void CancellingThePatientFindOpensNothing()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Cancelled");

            // A cancelled find opens no window, so the lookup returns null.
            Assert.Null(FindFromDebugWindow(patient, true));
        }

        /// <summary>Every kind of row the demographics sections list, for the patient.</summary>
        internal static void AddSectionRows(ObjectContext context, Guid patient)
        {
            // Adds one row for each section the page lists, all linked to the patient, in the
            // caller's context.
            Account account = context.CreateObject<Account>();
            account.PersonUid = patient;
            account.Name = "Self pay";
            // The contact is a separate Person, linked to the patient through PersonContact.
            Person contactPerson = context.CreateObject<Person>();
            contactPerson.FullName = "Bob Contact";
            PersonContact contact = context.CreateObject<PersonContact>();
            contact.PersonUid = patient;
            contact.ContactPersonUid = contactPerson.PersonUid;
            contact.Relationship = "Spouse";
            Corporation company = context.CreateObject<Corporation>();
            company.Name = "Acme Mills";
            // The employer shares its corporation's uid, which is why the employment's EmployerUid
            // takes the corporation's uid.
            new EmployerFactory(context).CreateObject(company.CorporationUid);
            PersonEmployer employment = context.CreateObject<PersonEmployer>();
            employment.PersonUid = patient;
            employment.EmployerUid = company.CorporationUid;
            ListPharmacy pharmacy = context.CreateObject<ListPharmacy>();
            pharmacy.Name = "Corner Drugs";
            PatientPharmacy patientPharmacy = context.CreateObject<PatientPharmacy>();
            patientPharmacy.PatientUid = patient;
            patientPharmacy.PharmacyUid = pharmacy.PharmacyUid;
            patientPharmacy.DisplayOrder = 1;
            PatientNote note = context.CreateObject<PatientNote>();
            note.PatientUid = patient;
            note.Note = "Prefers mornings";
            // Surveys and programs are made through ObjectFactory rather than
            // context.CreateObject.
            ListSurvey survey = new ObjectFactory<ListSurvey>(context).CreateObject();
            survey.Name = "Intake questionnaire";
            RelSurveyPatient patientSurvey = context.CreateObject<RelSurveyPatient>();
            patientSurvey.PatientUid = patient;
            patientSurvey.SurveyUid = survey.SurveyUid;
            ListProgram program = new ObjectFactory<ListProgram>(context).CreateObject();
            program.Name = "Diabetes care";
            RelPatientProgram patientProgram = context.CreateObject<RelPatientProgram>();
            patientProgram.PatientUid = patient;
            patientProgram.ProgramUid = program.ProgramUid;
            RelPracticeFormPatient form = context.CreateObject<RelPracticeFormPatient>();
            form.PersonUid = patient;
            form.Name = "Consent form";
        }

        [Fact]
        public void EachSectionListsThePatientsRows()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Sections", AddSectionRows);
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                var demographics = new XmlDocument();
                // The demographics section comes back as an XML string and is parsed so single
                // nodes can be checked.
                demographics.LoadXml((string)screen.Run("cyviRix.Patient.PatientDemographicXML"));
                Assert.Equal("Ann Sections", demographics.SelectSingleNode("PatientDemographics/Person/FullName").InnerText);
                Assert.Equal("MRN-Sections", demographics.SelectSingleNode("PatientDemographics/Patient/MedicalRecordNumber").InnerText);
                Assert.Equal("1 Main St", demographics.SelectSingleNode("PatientDemographics/Address/Address1").InnerText);
                // The patient has two phones; SmsEnabled is compared by each phone's number.
                Assert.Equal("False", demographics.SelectSingleNode("PatientDemographics/Phone[PhoneNumber='555-0100']/SmsEnabled").InnerText);
                Assert.Equal("True", demographics.SelectSingleNode("PatientDemographics/Phone[PhoneNumber='555-0199']/SmsEnabled").InnerText);

                Assert.Contains("<Name>Self pay</Name>", (string)screen.Run("cyviRix.Patient.PatientAccountXML"));
                Assert.Contains("<FullName>Bob Contact</FullName>", (string)screen.Run("cyviRix.Patient.PatientContactXML"));
                Assert.Contains("<Name>Acme Mills</Name>", (string)screen.Run("cyviRix.Patient.PatientEmploymentXML"));
                Assert.Contains("<Name>Corner Drugs</Name>", (string)screen.Run("cyviRix.Patient.PatientPharmacyXML"));
                Assert.Contains("<Note>Prefers mornings</Note>", (string)screen.Run("cyviRix.Patient.PatientNotesXML"));
                Assert.Contains("<Name>Intake questionnaire</Name>", (string)screen.Run("cyviRix.Patient.PatientSurveyXML"));
                Assert.Contains("<Name>Diabetes care</Name>", (string)screen.Run("cyviRix.Patient.PatientProgramsXML"));
                Assert.Contains("<Name>Consent form</Name>", (string)screen.Run("cyviRix.Patient.PatientPracticeFormXML"));
                Assert.Equal("Ann Sections", screen.Run("cyviRix.Patient.PersonFullName"));
                // No licence row for the HarmonyCares integration: its attestation slider stays away.
                Assert.Null(Ui.On(screen.Form, () => Ui.Find<ControlHarmonyCaresAttestation>(screen.Form)));
            }
        }

        [Fact]
        public void SectionThatCannotBeBuiltGivesItsError()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Numberless", (context, uid) =>
            {
                // Only the third phone's type is set, with nothing else for that phone; the
                // demographics section then cannot be built.
                new PersonFactory(context).FindObject(uid).Phone3Type = "Work";
            });
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                string xml = (string)screen.Run("cyviRix.Patient.PatientDemographicXML");

                // Instead of data, the section returns an Error element naming GetDemographicXML.
                Assert.StartsWith("<Error method=\"GetDemographicXML\">", xml);
            }
        }
    }
}
