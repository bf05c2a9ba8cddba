/*
 * Edits an appointment in a FormEdit dialog, in two shapes that keep separate state. The
 * constructor taking a uid loads the appointment into the appointment field and fills an account
 * combo with the patient's accounts; SaveData copies the chosen account back before the base save.
 * The parameterless constructor builds start, duration and reason fields instead. For that shape,
 * the static NewAppointment, ModifyAppointment and EditAppointment methods load the Appointment
 * property with LoadAppointment and show the dialog. On OK they copy the fields back with
 * StoreAppointment, then either save or leave saving to the caller.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// The appointment editor: the account the appointment is billed to, chosen among the
    /// patient's accounts.
    /// </summary>
    public class ControlAppointmentEdit : PrmDOUserControl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and SaveData allows for that.
        /// </summary>
        private readonly ComboBox comboAccount;

        private readonly Appointment appointment;

        public ControlAppointmentEdit(Guid appointmentUid, bool showAccount)
        {
            // The appointment is looked up in this control's ObjectContext before any account is
            // listed, because the account query needs its PatientUid.
            appointment = new AppointmentFactory(ObjectContext).FindObject(appointmentUid);
            comboAccount = new ComboBox { Name = "comboAccount", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Visible = showAccount };
            comboAccount.DisplayMember = "Text";
            // Lists every account whose PersonUid is the patient's; AccountItem supplies the Text
            // that DisplayMember shows.
            foreach (Account account in new ObjectFactory<Account>(ObjectContext).Find("PersonUid = {0}", appointment.PatientUid))
            {
                comboAccount.Items.Add(new AccountItem(account));
            }
            // Preselects the account the appointment is billed to. When none of the patient's
            // accounts matches, FirstOrDefault yields null and nothing is selected.
            comboAccount.SelectedItem = comboAccount.Items.Cast<AccountItem>().FirstOrDefault(i => i.Account.AccountUid == appointment.AccountUid);
            // The handler is subscribed after the preselection, so loading the current account
            // does not mark the control as modified.
            comboAccount.SelectedIndexChanged += (sender, e) => Modified = true;
            Controls.Add(comboAccount);
            Controls.Add(new Label { Text = "Account", Dock = DockStyle.Top, Visible = showAccount });
        }

        /// <summary>
        /// Opens the editor on the appointment; true when the user saved it. Without
        /// <paramref name="modal"/> the editor is only shown and false is returned.
        /// </summary>
        public static bool ModifyAppointment(IWin32Window owner, Guid appointmentUid, bool modal, bool showAccount)
        {
            ControlAppointmentEdit control = new ControlAppointmentEdit(appointmentUid, showAccount);
            FormEdit form = new FormEdit("Appointment", appointmentUid, control);
            // A non-modal editor returns false at once, and whether it is saved later is not
            // reported to the caller.
            if (!modal)
            {
                form.Show(owner);
                return false;
            }
            using (form)
            {
                // Returns true only when the user pressed OK and SaveData then succeeded. The &&
                // skips the save on Cancel, and the using block disposes the form either way.
                return form.ShowDialog(owner) == DialogResult.OK && control.SaveData(false);
            }
        }

        public override bool SaveData(bool refresh)
        {
            // comboAccount is null under the parameterless constructor, and SelectedItem is null
            // when nothing is chosen. In both cases the billed account is left unchanged.
            AccountItem selected = comboAccount?.SelectedItem as AccountItem;
            if (selected != null)
            {
                appointment.AccountUid = selected.Account.AccountUid;
            }
            return base.SaveData(refresh);
        }

        /// <summary>An account as the list shows it.</summary>
        private class AccountItem
        {
            public AccountItem(Account account)
            {
                Account = account;
            }

            public Account Account { get; private set; }

            public string Text
            {
                get { return Account.Name; }
            }
        }

        /// <summary>The appointment edited.</summary>
        public cyviRix.Prm.BusinessObject.Appointment Appointment { get; set; }

        private readonly DateTimePicker startDateTime = new DateTimePicker { Name = "startDateTime", Format = DateTimePickerFormat.Custom, CustomFormat = "g", Dock = DockStyle.Top };

        private readonly NumericUpDown duration = new NumericUpDown { Name = "duration", Maximum = 1440, Dock = DockStyle.Top };

        private readonly TextBox reason = new TextBox { Name = "reason", Dock = DockStyle.Top };

        public ControlAppointmentEdit()
        {
            Controls.Add(reason);
            Controls.Add(duration);
            Controls.Add(startDateTime);
        }

        /// <summary>
        /// Books a new appointment on the calendar at the time; true when the user saved it.
        /// </summary>
        public static bool NewAppointment(PrmDOForm parentForm, Guid patientUid, Guid calendarUid, Guid visitUid, Guid appointmentTypeUid, DateTime startDateTime)
        {
            Guid appointmentUid;
            // Delegates with no offset (0 and a null time frame), so FindDate returns
            // startDateTime unchanged, and with no recall. The new uid is discarded.
            return NewAppointment(parentForm, patientUid, calendarUid, startDateTime, appointmentTypeUid, 0, null, visitUid, null, out appointmentUid);
        }

        /// <summary>
        /// Books a new appointment on the calendar, <paramref name="findValue"/>
        /// <paramref name="findTimeFrame"/> (days, weeks, months or years, in any case) after the
        /// time; true and its uid when the user saved it.
        /// </summary>
        public static bool NewAppointment(PrmDOForm parentForm, Guid patientUid, Guid calendarUid, DateTime startDateTime, Guid appointmentTypeUid, int findValue, string findTimeFrame, Guid visitUid, Guid? recallUid, out Guid appointmentUid)
        {
            var control = new ControlAppointmentEdit();
            // The appointment is created in the control's own ObjectContext. Its uid goes out
            // through appointmentUid before the dialog opens, so the caller gets it even when the
            // user cancels.
            BusinessObject.Appointment appointment = new AppointmentFactory(control.ObjectContext).CreateObject();
            appointmentUid = appointment.AppointmentUid;
            appointment.PatientUid = patientUid;
            appointment.CalendarUid = calendarUid;
            appointment.AppointmentTypeUid = appointmentTypeUid;
            ListAppointmentType type = appointment.AppointmentType;
            // Duration falls back to 15 minutes when the type is missing or has no positive
            // duration. For example, 09:00 with no type gives 09:00 to 09:15.
            appointment.Duration = type != null && type.Duration > 0 ? type.Duration : 15;
            appointment.StartDateTime = FindDate(startDateTime, findValue, findTimeFrame);
            appointment.EndDateTime = appointment.StartDateTime.AddMinutes(appointment.Duration);
            // The status is found by the name "Scheduled". When no such status exists, the
            // appointment keeps the status CreateObject gave it.
            ListAppointmentStatus scheduled = new ListAppointmentStatusFactory(control.ObjectContext).FindFirst("Name={0}", "Scheduled");
            if (scheduled != null)
            {
                appointment.AppointmentStatusUid = scheduled.AppointmentStatusUid;
            }
            return ShowAndSave(parentForm, control, appointment, "New Appointment");
        }

        /// <summary>
        /// Opens the appointment; true when the user saved a change.
        /// </summary>
        public static bool ModifyAppointment(PrmDOForm parentForm, Guid appointmentUid, bool modal)
        {
            var control = new ControlAppointmentEdit();
            BusinessObject.Appointment appointment = new AppointmentFactory(control.ObjectContext).FindObject(appointmentUid);
            // An unknown uid disposes the unused control and reports no change.
            if (appointment == null)
            {
                control.Dispose();
                return false;
            }
            return ShowAndSave(parentForm, control, appointment, "Appointment");
        }

        /// <summary>
        /// Lets the user confirm or change the appointment in its own context; true on OK (the caller saves).
        /// </summary>
        public static bool EditAppointment(PrmDOForm parentForm, BusinessObject.Appointment appointment, bool modal)
        {
            // The control works in the appointment's own context rather than a new one. No
            // SaveData is called here, and the context reference is cleared on both OK and Cancel.
            var control = new ControlAppointmentEdit { ObjectContext = appointment.Context };
            control.LoadAppointment(appointment);
            using (var form = new FormEdit("Appointment", appointment.AppointmentUid, control))
            {
                if (form.ShowDialog(parentForm) != DialogResult.OK)
                {
                    control.ObjectContext = null;
                    return false;
                }
                // On OK only the fields are copied into the appointment; the caller decides
                // whether to save the context.
                control.StoreAppointment();
                control.ObjectContext = null;
                return true;
            }
        }

        private static bool ShowAndSave(PrmDOForm parentForm, ControlAppointmentEdit control, BusinessObject.Appointment appointment, string title)
        {
            control.LoadAppointment(appointment);
            using (var form = new FormEdit(title, appointment.AppointmentUid, control))
            {
                if (form.ShowDialog(parentForm) != DialogResult.OK)
                {
                    return false;
                }
                // The fields are copied into the appointment before SaveData so that the save
                // includes the user's edits.
                control.StoreAppointment();
                if (!control.SaveData(false))
                {
                    return false;
                }
                // After a successful save, listeners are told of the changed appointment (with its
                // patient) and of its calendar (with the start time). A failed save returns false
                // without notifying.
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(BusinessObject.Appointment), appointment.AppointmentUid, appointment.PatientUid);
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), appointment.CalendarUid, appointment.StartDateTime);
                return true;
            }
        }

        private static DateTime FindDate(DateTime from, int value, string timeFrame)
        {
            // The time frame is matched without regard to case, and null or any other text leaves
            // the date unchanged. For example, 2 with "Weeks" adds 14 days. AddMonths clamps to
            // the month's last day, so 31 January plus 1 month gives the last day of February.
            switch (timeFrame?.ToLowerInvariant())
            {
                case "days": return from.AddDays(value);
                case "weeks": return from.AddDays(7 * value);
                case "months": return from.AddMonths(value);
                case "years": return from.AddYears(value);
                default: return from;
            }
        }

        private void LoadAppointment(BusinessObject.Appointment appointment)
        {
            Appointment = appointment;
            startDateTime.Value = appointment.StartDateTime;
            // Assigning to the NumericUpDown throws when the duration lies outside its 0–1440
            // range.
            duration.Value = appointment.Duration;
            reason.Text = appointment.Reason;
        }

        private void StoreAppointment()
        {
            Appointment.StartDateTime = startDateTime.Value;
            Appointment.Duration = (int)duration.Value;
            // The end is always recomputed as start plus duration; for example, 14:30 and 45 gives
            // 15:15. The 1440 maximum keeps the end at most one day after the start.
            Appointment.EndDateTime = startDateTime.Value.AddMinutes((int)duration.Value);
            Appointment.Reason = reason.Text;
        }
    }
}
