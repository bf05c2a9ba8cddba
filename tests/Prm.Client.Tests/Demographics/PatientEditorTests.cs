/*
 * Drives the patient editor end to end. Each test logs a user in, opens the find or the
 * demographics through DemographicsTests.FindFromDebugWindow, and then works the editor from the
 * test thread. It types into the editor's property grid and clicks its buttons on the form's own
 * thread. Press posts its click with BeginInvoke, so a button that opens a modal dialog does not
 * block the test; the next step waits for that dialog through PatientScreen.Dialog. Results are
 * checked in the page's demographics XML and in the rows of the server's data tables.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>The patient editor (its person's property grid), New in the patient find and the duplicate-persons check, from the debug window.</summary>
    [Collection("WinForms")]
    public class PatientEditorTests
    {
        /// <summary>Types the values into the property grid of the person in the patient editor.</summary>
        private static void Type(FormEdit editor, params string[] namesAndValues)
        {
            // Runs on the editor's thread, because the grid and its selected object belong to that
            // form. namesAndValues must hold name and value pairs, e.g. ("FirstName", "Ann",
            // "LastName", "Roe") sets two properties.
            Ui.On(editor, () =>
            {
                object person = Ui.Find<PropertyGrid>(editor).SelectedObject;
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    // Looks up the property by name among the TypeDescriptor descriptors that a
                    // PropertyGrid shows. An unknown name gives null, and the SetValue call on it
                    // throws.
                    TypeDescriptor.GetProperties(person)[namesAndValues[i]].SetValue(person, namesAndValues[i + 1]);
                }
            });
        }

        /// <summary>Clicks the button on the form's thread without waiting (it may open a dialog).</summary>
        private static void Press(Form form, string button)
        {
            // BeginInvoke returns at once, so the test thread stays free while a modal dialog is
            // open. If no button has that text, Find gives null and the click throws on the form's
            // thread.
            form.BeginInvoke(new MethodInvoker(() => PatientScreen.Find<Button>(form, b => b.Text == button).PerformClick()));
        }

        /// <summary>Clicks New in the find and types the name into the patient editor; gives the editor.</summary>
        private static FormEdit New(Form find, string lastName, string firstName = "Ann")
        {
            Press(find, "New");
            // The PatientScreen is built only to reach Dialog, which polls the open forms until a
            // modal FormEdit titled Patient is visible.
            FormEdit editor = new PatientScreen(find, null).Dialog<FormEdit>("Patient");
            Type(editor, "FirstName", firstName, "LastName", lastName);
            return editor;
        }

        /// <summary>The uid of the person the editor edits.</summary>
        private static Guid Uid(FormEdit editor)
        {
            // Read on the editor's thread. The uid exists before OK, so the test can look up the
            // saved rows by it afterwards.
            return Ui.On(editor, () => PatientScreen.Edited<Person>(editor).PersonUid);
        }

        [Fact]
        public void EditorSavesThePersonOnOkOnlyAndChangesNothingWhenReadOnly()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Editor");
            // The same page-script call opens the editor for the saved edit, the cancelled edit
            // and the read-only view.
            string edit = "cyviRix.Patient.Edit('" + patient + "')";
            DemographicsTests.FindFromDebugWindow(patient, false, use: screen =>
            {
                // RunWithDialog starts the call, types into the dialog, clicks OK and then gives
                // the call's value, which is true here. The three values are then read back from
                // the demographics XML.
                Assert.Equal(true, screen.RunWithDialog<FormEdit>(edit, editor => Type(editor, "FullName", "Ann Edited", "Email1", "ann@example.org", "Address1City", "Shelbyville")));
                Assert.Equal(new[] { "Ann Edited", "ann@example.org", "Shelbyville" },
                    new[] { screen.Value("PatientDemographicXML", "Person/FullName"), screen.Value("PatientDemographicXML", "Person/Email1"), screen.Value("PatientDemographicXML", "Address/City") });

                // Begin without End keeps the test thread free to type into and cancel the dialog.
                // End then gives false, and the city keeps its saved value.
                IAsyncResult cancelled = screen.Begin(edit);
                FormEdit dialog = screen.Dialog<FormEdit>();
                Type(dialog, "Address1City", "Ogdenville");
                screen.Click(dialog, "Cancel");
                Assert.Equal(false, screen.End(cancelled));
                Assert.Equal("Shelbyville", screen.Value("PatientDemographicXML", "Address/City"));
            });

            // Logs in again with mask 1 instead of the default 15 on the same permissions. With
            // it, the editor opens with its grid disabled and its accept button hidden.
            PatientScreen.Login(1);
            DemographicsTests.FindFromDebugWindow(patient, false, use: screen =>
            {
                IAsyncResult viewed = screen.Begin(edit);
                FormEdit dialog = screen.Dialog<FormEdit>();
                Assert.Equal(new[] { false, false }, Ui.On(dialog, () => new[] { Ui.Find<PropertyGrid>(dialog).Enabled, ((Button)dialog.AcceptButton).Visible }));
                screen.Click(dialog, "Cancel");
                Assert.Equal(false, screen.End(viewed));
            });
            // Exactly one stored Person row has the city saved by OK, so neither the cancel nor
            // the read-only view changed it.
            Assert.Single(PatientScreen.Rows("Person", "PersonUid = '" + patient + "' AND Address1City = 'Shelbyville'"));
        }

        [Fact]
        public void NewInTheFindOpensTheNewPatientOnOkAndNothingOnCancel()
        {
            PatientScreen.Login();
            // The callback presses New, types the name, keeps the new uid and presses OK. The
            // returned form is the one whose title and PatientUid are then checked.
            PrmFormBrowser opened = DemographicsTests.FindFromDebugWindow(Guid.Empty, false, find =>
            {
                FormEdit editor = New(find, "Newcomer");
                Guid uid = Uid(editor);
                Press(editor, "OK");
                return uid;
            });

            Assert.StartsWith("Patient Demographics - Ann Newcomer", opened.Text);
            // One Patient row for the new uid shows that OK saved a patient, not only a person.
            Assert.Single(PatientScreen.Rows("Patient", "PersonUid = '" + opened.PatientUid + "'"));

            // After Cancel the callback returns Guid.Empty. The Null result and the missing Person
            // row show that nothing opened and nothing was stored.
            Assert.Null(DemographicsTests.FindFromDebugWindow(Guid.Empty, true, find =>
            {
                Press(New(find, "Dropped"), "Cancel");
                return Guid.Empty;
            }));
            Assert.Empty(PatientScreen.Rows("Person", "LastName = 'Dropped'"));
        }

        [Fact]
        public void NewPatientIsNamedInItsDemographicsAndTheFindListsHer()
        {
            PatientScreen.Login();
            string named = null;
            // Only the first and last names were typed. The second callback reads the full name
            // that the demographics built from them.
            PrmFormBrowser opened = DemographicsTests.FindFromDebugWindow(Guid.Empty, false, find =>
            {
                FormEdit editor = New(find, "Halvorsen", "Linnea");
                Guid uid = Uid(editor);
                Press(editor, "OK");
                return uid;
            }, screen => named = screen.Value("PatientDemographicXML", "Person/FullName"));
            Assert.Equal("Linnea Halvorsen", named);

            object[] listed = null;
            // On the find's thread this searches by last name, collects the Caption of every row,
            // selects the first row and presses OK. The caption is expected in last, first form.
            Assert.NotNull(DemographicsTests.FindFromDebugWindow(opened.PatientUid, false, find => Ui.On(find, () =>
            {
                var grid = DemographicsTests.Search(find, "Halvorsen");
                listed = grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)["Caption"]).ToArray();
                grid.CurrentCell = grid.Rows[0].Cells[0];
                PatientScreen.Find<Button>(find, b => b.Text == "OK").PerformClick();
                return opened.PatientUid;
            })));
            Assert.Equal(new object[] { "Halvorsen, Linnea" }, listed);
        }

        [Fact]
        public void TheFindOffersNewOnlyToAUserWhoMayCreatePatients()
        {
            // Mask 5 on the same permissions; with it the find is expected to show no New button.
            PatientScreen.Login(5);
            bool offered = true;
            Assert.Null(DemographicsTests.FindFromDebugWindow(Guid.Empty, true, find =>
            {
                offered = Ui.On(find, () => PatientScreen.Find<Button>(find, b => b.Text == "New") != null);
                // Cancel closes the find so the call returns; the Null assert shows that nothing
                // opened.
                Press(find, "Cancel");
                return Guid.Empty;
            }));
            Assert.False(offered);
        }

        [Fact]
        public void NewWithANameOnFileListsTheDuplicatesAndOpensTheOneChosenOrSavesTheNewOne()
        {
            PatientScreen.Login();
            Guid first = PatientScreen.AddPatient("Twin");
            Guid second = PatientScreen.AddPatient("Twin");
            string listed = null;
            Guid typed = Guid.Empty;
            // answer builds the find callback. Each variant types a third person with the same
            // last name as two people already on file and presses OK, which brings up the
            // duplicate-person dialog. Its page gives the duplicates as XML, read through the
            // dialog's own browser. With true the second existing person is chosen; with false the
            // dialog is cancelled.
            Func<bool, Func<Form, Guid>> answer = choose => find =>
            {
                FormEdit editor = New(find, "Twin");
                typed = Uid(editor);
                Press(editor, "OK");
                FormDuplicatePerson dialog = new PatientScreen(find, null).Dialog<FormDuplicatePerson>();
                var duplicates = new PatientScreen(dialog, dialog.WebBrowser);
                listed = (string)duplicates.Run("cyviRix.DuplicatePersonExternalHandler.GetDuplicatePersonXml()");
                if (!choose)
                {
                    Press(dialog, "Cancel");
                    return typed;
                }
                // Started without waiting for its value. The callback returns the chosen uid as
                // the patient expected to open.
                duplicates.Begin("cyviRix.DuplicatePersonExternalHandler.HandleClick('" + second + "')");
                return second;
            };

            Assert.NotNull(DemographicsTests.FindFromDebugWindow(Guid.Empty, false, answer(true)));
            Assert.Contains("PersonUid=\"" + first + "\"", listed);
            Assert.Contains("PersonUid=\"" + second + "\"", listed);
            // The list holds both earlier people but not the one being typed. Choosing one stores
            // no new person, so there are still two rows.
            Assert.DoesNotContain(typed.ToString(), listed);
            Assert.Equal(2, PatientScreen.Rows("Person", "LastName = 'Twin'").Length);

            // Cancelling the duplicate dialog keeps the typed person: its Patient row exists, and
            // there are now three rows with that last name.
            Assert.NotNull(DemographicsTests.FindFromDebugWindow(Guid.Empty, false, answer(false)));
            Assert.Single(PatientScreen.Rows("Patient", "PersonUid = '" + typed + "'"));
            Assert.Equal(3, PatientScreen.Rows("Person", "LastName = 'Twin'").Length);
        }
    }
}
