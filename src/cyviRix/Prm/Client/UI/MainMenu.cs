using System;
using System.Linq;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// The main menu of a desktop window, and the screens the menu opens. The patient screens are
    /// not part of this build yet: their entries say so.
    /// </summary>
    public class MainMenu
    {
        /// <summary>The menu strip the window shows.</summary>
        public MenuStrip mainMenu = new MenuStrip { Name = "mainMenu" };

        /// <summary>Clicks the menu item of that name, wherever it is in the menu; an unknown name does nothing.</summary>
        public void ClickMenu(string name)
        {
            ToolStripItem item = mainMenu.Items.Find(name, true).FirstOrDefault();
            if (item != null)
            {
                item.PerformClick();
            }
        }

        /// <summary>Lets the user find a patient and returns the patient's uid (Guid.Empty: none chosen).</summary>
        public static Guid OpenFindPatient(IWin32Window owner, bool showNew, bool multiSelect)
        {
            throw new NotSupportedException("Finding a patient is not part of this build yet.");
        }

        /// <summary>Opens the demographics of the patient.</summary>
        public static void OpenPatientDemographics(IWin32Window owner, Guid patientUid)
        {
            throw new NotSupportedException("The patient demographics are not part of this build yet.");
        }

        /// <summary>Opens the one page summary of the patient, on a thread of its own.</summary>
        public static void OnePageSummary(IWin32Window owner, Guid patientUid)
        {
            BaseControls.PrmForm.ReturnStartThreadedForm(typeof(PrmGeneralForms.FormRecordView), new object[] { "One Page Summary", patientUid });
        }

        /// <summary>Opens the patient's past notes, on a thread of its own.</summary>
        public static void ReviewPastNotes(IWin32Window owner, Guid patientUid)
        {
            BaseControls.PrmForm.ReturnStartThreadedForm(typeof(PrmGeneralForms.FormRecordView), new object[] { "Past Notes", patientUid });
        }

        /// <summary>Opens the patient's results, on a thread of its own.</summary>
        public static void TrackPatientResultsEx(IWin32Window owner, Guid patientUid)
        {
            BaseControls.PrmForm.ReturnStartThreadedForm(typeof(PrmGeneralForms.FormRecordView), new object[] { "Results", patientUid });
        }

        /// <summary>Opens the superbill: as a dialog over <paramref name="owner"/> when <paramref name="modal"/>, else on a thread of its own.</summary>
        public static void OpenSuperbill(IWin32Window owner, Guid superbillUid, bool modal)
        {
            if (modal)
            {
                using (var form = new PrmGeneralForms.FormRecordView("Superbill", superbillUid))
                {
                    form.ShowDialog(owner);
                }
                return;
            }
            BaseControls.PrmForm.ReturnStartThreadedForm(typeof(PrmGeneralForms.FormRecordView), new object[] { "Superbill", superbillUid });
        }

        /// <summary>Opens the document generator for the person and visit (Guid.Empty: none).</summary>
        public static void GenerateDocument(IWin32Window owner, Guid personUid, Guid visitUid)
        {
            using (var form = new cyviRix.Prm.Client.UI.Documents.FormGenerateDocument(personUid, visitUid))
            {
                form.ShowDialog(owner);
            }
        }
    }
}
