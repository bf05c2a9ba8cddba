/*
 * Exercises each edit the demographics page offers: the patient record, contacts, employers,
 * pharmacies, programs, notes and accounts. Each test logs in, adds a patient and opens the page.
 * RunWithDialog runs one cyviRix.Patient function and fills in the dialog it opens, and the
 * function's result (true on save) comes back. The page's section XML is then read with
 * screen.Value, and database rows with PatientScreen.Rows. Uids read from a section feed the later
 * Edit, Sort and Delete calls, so those steps must run in order.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Billing;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using Neo.Core;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>Changes made from the demographics page: each saves, and the page's section shows it.</summary>
    [Collection("WinForms")]
    public class DemographicsEditTests
    {
        [Fact]
        public void EditingTheDemographicsSavesThem()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Edited");
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                // PatientScreen.Edited gives the business object the dialog edits; the changes are
                // made on it, not on the dialog's controls.
                object saved = screen.RunWithDialog<FormEdit>("cyviRix.Patient.Edit('" + patient + "')", dialog =>
                {
                    PatientScreen.Edited<Person>(dialog).FullName = "Ann Renamed";
                    PatientScreen.Edited<Person>(dialog).Email1 = "ann@example.org";
                });

                Assert.Equal(true, saved);
                // One save is checked in three places: the page's section, the window title and
                // the Person row.
                Assert.Equal("Ann Renamed", screen.Value("PatientDemographicXML", "Person/FullName"));
                Assert.StartsWith("Patient Demographics - Ann Renamed", screen.Form.Text);
                Assert.Single(PatientScreen.Rows("Person", "PersonUid = '" + patient + "' AND Email1 = 'ann@example.org'"));
            }
        }

        [Fact]
        public void ContactIsAddedEditedAndDeleted()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Contacts");
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                Assert.Equal(true, screen.RunWithDialog<FormContact>("cyviRix.Patient.AddContact('" + patient + "')", dialog =>
                {
                    PatientScreen.Text(dialog, "textFirstName").Text = "Carl";
                    PatientScreen.Text(dialog, "textLastName").Text = "Kin";
                    PatientScreen.Text(dialog, "textRelationship").Text = "Brother";
                }));
                Assert.Equal("Carl Kin", screen.Value("PatientContactXML", "ContactPerson/FullName"));
                // The contact's uid is read back from the section, because the following edit and
                // delete take it.
                string contact = screen.Value("PatientContactXML", "Contact/PersonContactUid");

                Assert.Equal(true, screen.RunWithDialog<FormContact>("cyviRix.Patient.EditContact('" + contact + "')", dialog =>
                    PatientScreen.Text(dialog, "textRelationship").Text = "Guardian"));
                Assert.Equal("Guardian", screen.Value("PatientContactXML", "Contact/Relationship"));

                Assert.Equal(true, screen.Run("cyviRix.Patient.DeleteContact('" + contact + "')"));
                // Value gives null once the path matches no node, which shows the section was
                // rebuilt without the contact.
                Assert.Null(screen.Value("PatientContactXML", "Contact"));
                Assert.Empty(PatientScreen.Rows("PersonContact", "PersonUid = '" + patient + "'"));
            }
        }

        [Fact]
        public void EmployerIsAddedEditedAndDeleted()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Employed");
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                Assert.Equal(true, screen.RunWithDialog<FormPersonEmployer>("cyviRix.Patient.AddEmployer('" + patient + "')", dialog =>
                {
                    PatientScreen.Text(dialog, "textEmployer").Text = "Globex";
                    PatientScreen.Text(dialog, "textOccupation").Text = "Welder";
                }));
                Assert.Equal("Globex", screen.Value("PatientEmploymentXML", "Employer/Name"));
                // The employment uid from the section drives the edit and delete below.
                string employment = screen.Value("PatientEmploymentXML", "Employment/PersonEmployerUid");

                Assert.Equal(true, screen.RunWithDialog<FormPersonEmployer>("cyviRix.Patient.EditEmployer('" + employment + "')", dialog =>
                    PatientScreen.Text(dialog, "textOccupation").Text = "Foreman"));
                Assert.Equal("Foreman", screen.Value("PatientEmploymentXML", "Employment/Occupation"));

                Assert.Equal(true, screen.Run("cyviRix.Patient.DeleteEmployer('" + employment + "')"));
                Assert.Null(screen.Value("PatientEmploymentXML", "Employment"));
            }
        }

        [Fact]
        public void PharmaciesAreAddedReorderedAndDeleted()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Pharmacies");
            // The patient uid in the names keeps them unique among pharmacies left by other tests.
            string[] names = { "First Pharmacy " + patient, "Second Pharmacy " + patient };
            // The pharmacies are created directly on the server's database, outside the page, so
            // the find dialog can list them.
            using (var context = new ObjectContext(StandInServer.Server.Database))
            {
                foreach (string name in names)
                {
                    ListPharmacy pharmacy = context.CreateObject<ListPharmacy>();
                    pharmacy.Name = name;
                    // A ViewPharmacy row with the pharmacy's uid is what the find dialog lists.
                    new ObjectFactory<ViewPharmacy>(context).CreateObject(pharmacy.PharmacyUid);
                    context.SaveChanges();
                    // After the save, the name is written into the saved ViewPharmacy row under a
                    // lock on StandInServer.Data, so the find's grid has a Name to match.
                    lock (StandInServer.Data)
                    {
                        // The Select relies on the row made by the save above; [0] throws if it is
                        // absent.
                        StandInServer.Data.Tables["ViewPharmacy"].Select("PharmacyUid = '" + pharmacy.PharmacyUid + "'")[0]["Name"] = name;
                    }
                }
            }
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                foreach (string name in names)
                {
                    // Each pass picks one pharmacy in the find, so the first name is added first.
                    Assert.Equal(true, screen.RunWithDialog<PrmForm>("cyviRix.Patient.AddPharmacy('" + patient + "')", find =>
                    {
                        var grid = PatientScreen.Find<DataGridView>(find, g => true);
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            // Moving CurrentCell to the row with the wanted name selects it for
                            // the find's result.
                            if ((string)((System.Data.DataRowView)row.DataBoundItem)["Name"] == name)
                            {
                                grid.CurrentCell = row.Cells[0];
                            }
                        }
                    }, "Find"));
                }
                // The first pharmacy added gets DisplayOrder 1.
                Assert.Equal(names[0], screen.Value("PatientPharmacyXML", "PatientPharmacy[DisplayOrder=1]/Pharmacy/Name"));
                string first = screen.Value("PatientPharmacyXML", "PatientPharmacy[DisplayOrder=1]/PatientPharmacyUid");

                // Sorting the first one down swaps the order, so the second pharmacy moves to
                // DisplayOrder 1.
                Assert.Equal(true, screen.Run("cyviRix.Patient.SortDownPatientPharmacy('" + first + "')"));
                Assert.Equal(names[1], screen.Value("PatientPharmacyXML", "PatientPharmacy[DisplayOrder=1]/Pharmacy/Name"));

                Assert.Equal(true, screen.Run("cyviRix.Patient.DeletePatientPharmacy('" + first + "')"));
                // After the delete one pharmacy remains, so the path needs no DisplayOrder filter.
                Assert.Equal(names[1], screen.Value("PatientPharmacyXML", "PatientPharmacy/Pharmacy/Name"));
                Assert.Single(PatientScreen.Rows("PatientPharmacy", "PatientUid = '" + patient + "'"));
            }
        }

        [Fact]
        public void ProgramIsAddedEditedAndDeleted()
        {
            PatientScreen.Login();
            Guid programUid = Guid.Empty;
            Guid patient = PatientScreen.AddPatient("Programs", (context, uid) =>
            {
                // The program's uid is captured for the dialog below, which links it to the
                // patient.
                ListProgram program = new ObjectFactory<ListProgram>(context).CreateObject();
                program.Name = "Weight care";
                programUid = program.ProgramUid;
            });
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                Assert.Equal(true, screen.RunWithDialog<FormEdit>("cyviRix.Patient.AddProgram('" + patient + "')", dialog =>
                    PatientScreen.Edited<RelPatientProgram>(dialog).ProgramUid = programUid));
                Assert.Equal("Weight care", screen.Value("PatientProgramsXML", "Program/Name"));
                string entry = screen.Value("PatientProgramsXML", "PatientProgram/RelPatientProgramUid");

                Assert.Equal(true, screen.RunWithDialog<FormEdit>("cyviRix.Patient.EditProgram('" + entry + "')", dialog =>
                    PatientScreen.Edited<RelPatientProgram>(dialog).StartDate = new DateTime(2026, 1, 2)));
                // The section shows the start date as month/day/year followed by more text, hence
                // StartsWith.
                Assert.StartsWith("01/02/2026", screen.Value("PatientProgramsXML", "PatientProgram/StartDate"));

                Assert.Equal(true, screen.Run("cyviRix.Patient.DeleteProgram('" + entry + "')"));
                Assert.Null(screen.Value("PatientProgramsXML", "PatientProgram"));
            }
        }

        [Fact]
        public void NoteIsAddedEditedListedAndDeleted()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Notes");
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                Assert.Equal(true, screen.RunWithDialog<FormEdit>("cyviRix.Patient.AddNote('" + patient + "')", dialog =>
                    PatientScreen.Text(dialog, "textBox").Text = "Allergic to latex"));
                // GetNoteList returns the notes as markup, so the text is only searched for.
                Assert.Contains("Allergic to latex", (string)screen.Run("cyviRix.Patient.GetNoteList('" + patient + "')"));
                string note = screen.Value("PatientNotesXML", "PatientNote/PatientNoteUid");

                Assert.Equal(true, screen.RunWithDialog<FormEdit>("cyviRix.Patient.EditNote('" + note + "')", dialog =>
                    PatientScreen.Text(dialog, "textBox").Text = "Allergic to latex and nuts"));
                Assert.Contains("Allergic to latex and nuts", (string)screen.Run("cyviRix.Patient.GetNoteList('" + patient + "')"));

                Assert.Equal(true, screen.Run("cyviRix.Patient.DeleteNote('" + note + "')"));
                // With no notes left, the list shows its empty message instead.
                Assert.Contains("No Patient Notes listed for this patient.", (string)screen.Run("cyviRix.Patient.GetNoteList('" + patient + "')"));
            }
        }

        [Fact]
        public void AccountIsAddedInTheAccountEditor()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Accounts");
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                // The account editor is a ControlAccount; its DataObject.GO is the Account being
                // edited.
                object saved = screen.RunWithDialog<FormEdit>("cyviRix.Patient.AddAccount('" + patient + "')", dialog =>
                    ((Account)PatientScreen.Find<ControlAccount>(dialog, c => true).DataObject.GO).Name = "Family account");

                Assert.Equal(true, saved);
                Assert.Equal("Family account", screen.Value("PatientAccountXML", "Account/Name"));
                Assert.Single(PatientScreen.Rows("Account", "PersonUid = '" + patient + "' AND Name = 'Family account'"));
            }
        }
    }
}
