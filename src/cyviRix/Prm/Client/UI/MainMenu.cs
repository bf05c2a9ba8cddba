using System;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Desktop.Eligibility;
using cyviRix.Prm.Client.UI.Fullnote;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// The main menu of a desktop window, and the screens the menu opens.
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

        /// <summary>
        /// Lets the user find a patient (in the patient find, a find control over ViewFindPatient)
        /// and returns the patient's uid; Guid.Empty when the find is cancelled or nobody is picked.
        /// With <paramref name="showNew"/> the find offers New to a user whose ViewFindPatient
        /// permission allows New: the patient editor on a new patient, whose OK gives the new
        /// patient's uid and whose Cancel gives Guid.Empty.
        /// </summary>
        public static Guid OpenFindPatient(IWin32Window owner, bool showNew, bool multiSelect)
        {
            using (var context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            using (var form = new PrmForm { Name = "FormFindPatient", Text = "Find Patient", Size = new Size(640, 480), StartPosition = FormStartPosition.CenterParent })
            using (var find = new ControlFind(context, "ViewFindPatient", true) { Dock = DockStyle.Fill, ShowOKCancel = true, MultiSelect = multiSelect })
            {
                form.ToolStripContainer.ContentPanel.Controls.Add(find);
                Guid newUid = Guid.Empty;
                if (showNew && PrmApplication.ApplicationContext.SecurityAccessControl.GetFindTablePermission("ViewFindPatient").New)
                {
                    var buttonNew = new Button { Name = "buttonNew", Text = "New", Dock = DockStyle.Bottom };
                    buttonNew.Click += (sender, e) =>
                    {
                        newUid = Demographics.ControlEditPatient.ShowNewDialog(form, context);
                        form.DialogResult = newUid == Guid.Empty ? DialogResult.Cancel : DialogResult.OK;
                    };
                    form.ToolStripContainer.ContentPanel.Controls.Add(buttonNew);
                }
                if (form.ShowDialog(owner) != DialogResult.OK || newUid == Guid.Empty && find.SelectedRows.Length == 0)
                {
                    return Guid.Empty;
                }
                return newUid != Guid.Empty ? newUid : (Guid)find.SelectedRows[0]["PersonUid"];
            }
        }

        /// <summary>
        /// Opens the demographics of the patient: a browser form on the patient whose page handler
        /// (cyviRix.Patient) loads the patient and the page.
        /// </summary>
        public static void OpenPatientDemographics(IWin32Window owner, Guid patientUid)
        {
            if (!Application.MessageLoop)
            {
                // A call from a thread without a message loop (an outside program's, through
                // PrmClientCommunication): the screen gets a UI thread of its own.
                var thread = new System.Threading.Thread(() => Application.Run(ShowPatientDemographics(null, patientUid)));
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.Start();
                return;
            }
            ShowPatientDemographics(owner, patientUid);
        }

        private static Form ShowPatientDemographics(IWin32Window owner, Guid patientUid)
        {
            var form = new PrmFormBrowser { Name = "FormDemographics", Text = "Patient Demographics", PatientUid = patientUid, Size = new Size(1000, 720) };
            var handler = new Web.External.Patient(form, form.WebBrowser);
            form.WebBrowser.AddExternalHandler(handler);
            form.WebBrowser.AddExternalHandler(new Web.External.Desktop.Common(form, form.WebBrowser));
            form.Show(owner);
            handler.LoadDataAsync().ContinueWith(t => ExceptionUI.HandleTaskException(t, false), TaskContinuationOptions.OnlyOnFaulted);
            // The demographics page (markup and script) is not part of this fragment: an empty
            // page stands for it, and page script calls reach the handler through the browser.
            form.WebBrowser.axWebBrowser.DocumentText = "";
            return form;
        }

        /// <summary>Builds the menu of the screen named <paramref name="menuName"/>: its File menu, whose Close closes the screen.</summary>
        public void generate(string menuName)
        {
            mainMenu.Items.Clear();
            var file = new ToolStripMenuItem("&File") { Name = "menuFile" };
            var close = new ToolStripMenuItem("&Close") { Name = "menuClose" };
            close.Click += (sender, e) => mainMenu.FindForm()?.Close();
            file.DropDownItems.Add(close);
            mainMenu.Items.Add(file);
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

        /// <summary>A menu with the entries the tool strips' buttons click (Schedule).</summary>
        public MainMenu()
        {
            mainMenu.Items.Add(new ToolStripMenuItem("&Schedule", null, (sender, e) => OpenSchedule(this, new[] { Data.PrmApplication.ApplicationContext.CurrentUser.CalendarUid }, DateTime.Today, BusinessObject.ScheduleViewType.OneDay), "menuSchedule"));
        }

        /// <summary>
        /// Opens the schedule of the calendars on the date in the view; its tool strip's start page
        /// and message center click this menu.
        /// </summary>
        public static PrmFormBrowser OpenSchedule(MainMenu mainMenu, Guid[] calendarUids, DateTime date, BusinessObject.ScheduleViewType view)
        {
            var form = new PrmFormBrowser { MainMenu = mainMenu, Text = "Schedule" };
            string url = Desktop.ControlDesktopCalendar.BuildSchedulerUrl(calendarUids, date, view);
            form.FormSwitchName = url;
            form.WebBrowser.AddExternalHandler(new Web.External.Scheduler.Schedule(form, form.WebBrowser));
            form.WebBrowser.AddExternalHandler(new Web.External.Appointment(form, form.WebBrowser));
            form.WebBrowser.AddExternalHandler(new Web.External.AppointmentClipboard(form, form.WebBrowser));
            form.WebBrowser.AddExternalHandler(new Web.External.AppointmentType(form, form.WebBrowser));
            form.Show();
            form.Navigate(url);
            return form;
        }
    }
}
