using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop.Eligibility;
using cyviRix.Prm.Client.UI.Fullnote;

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
            ToolStripItem item = Find(mainMenu.Items, name);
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

        /// <summary>Opens the one page summary of the patient.</summary>
        public static void OnePageSummary(IWin32Window owner, Guid patientUid)
        {
            PrmForm.ReturnStartThreadedForm(typeof(FormOnePageSummary), new object[] { patientUid });
        }

        /// <summary>Opens the note composer on the visit (Guid.Empty: a new note for the patient's appointment).</summary>
        public static void OpenFullNoteComposer(IWin32Window owner, Guid patientUid, Guid appointmentUid, Guid visitUid)
        {
            PrmForm.ReturnStartThreadedForm(typeof(FormFullNote), new object[] { patientUid, appointmentUid, visitUid });
        }

        /// <summary>Opens the note composer on the group note of the appointment.</summary>
        public static void OpenGroupFullNoteComposer(IWin32Window owner, Guid appointmentUid)
        {
            PrmForm.ReturnStartThreadedForm(typeof(FormFullNote), new object[] { appointmentUid });
        }

        /// <summary>Checks the eligibility of the account; true when the check was made and saved.</summary>
        public static bool OpenEligibility(IWin32Window owner, Guid accountUid)
        {
            using (FormEligibility form = new FormEligibility(accountUid))
            {
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }

        public static void NewCallMessage(IWin32Window owner, Guid messageUid)
        {
            NewMessage(SystemGuid.TCMessageType, messageUid);
        }

        public static void NewTaskMessage(IWin32Window owner, Guid messageUid)
        {
            NewMessage(SystemGuid.TaskMessageType, messageUid);
        }

        public static void NewPatientReferralMessage(IWin32Window owner, Guid messageUid)
        {
            NewMessage(SystemGuid.PatientReferralMessageType, messageUid);
        }

        public static void NewAuthorizationMessage(IWin32Window owner, Guid messageUid)
        {
            NewMessage(SystemGuid.AuthorizationMessageType, messageUid);
        }

        /// <summary>Opens the message form on a new message of the type (the message Guid.Empty) or on the message.</summary>
        private static void NewMessage(Guid messageTypeUid, Guid messageUid)
        {
            PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.Messaging.FormMessage", messageTypeUid, messageUid);
        }

        /// <summary>The item of that name among the items and their drop-downs (Mono's Find(name, true) looks at the top items only).</summary>
        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripItem found = item.Name == name ? item : (item as ToolStripDropDownItem)?.HasDropDownItems == true ? Find(((ToolStripDropDownItem)item).DropDownItems, name) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
