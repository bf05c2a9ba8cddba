using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// The appointment editor: start, length and reason of one appointment, in a FormEdit dialog.
    /// </summary>
    public class ControlAppointmentEdit : PrmDOUserControl
    {
        private readonly DateTimePicker startDateTime = new DateTimePicker { Name = "startDateTime", Format = DateTimePickerFormat.Custom, CustomFormat = "g", Dock = DockStyle.Top };
        private readonly NumericUpDown duration = new NumericUpDown { Name = "duration", Maximum = 1440, Dock = DockStyle.Top };
        private readonly TextBox reason = new TextBox { Name = "reason", Dock = DockStyle.Top };

        public ControlAppointmentEdit()
        {
            Controls.Add(reason);
            Controls.Add(duration);
            Controls.Add(startDateTime);
        }

        /// <summary>The appointment edited.</summary>
        public BusinessObject.Appointment Appointment { get; private set; }

        /// <summary>
        /// Books a new appointment on the calendar at the time; true when the user saved it.
        /// </summary>
        public static bool NewAppointment(PrmDOForm parentForm, Guid patientUid, Guid calendarUid, Guid visitUid, Guid appointmentTypeUid, DateTime startDateTime)
        {
            Guid appointmentUid;
            return NewAppointment(parentForm, patientUid, calendarUid, startDateTime, appointmentTypeUid, 0, null, visitUid, null, out appointmentUid);
        }

        /// <summary>
        /// Books a new appointment on the calendar, <paramref name="findValue"/>
        /// <paramref name="findTimeFrame"/> (Days, Weeks, Months, Years) after the time; true and its
        /// uid when the user saved it.
        /// </summary>
        public static bool NewAppointment(PrmDOForm parentForm, Guid patientUid, Guid calendarUid, DateTime startDateTime, Guid appointmentTypeUid, int findValue, string findTimeFrame, Guid visitUid, Guid? recallUid, out Guid appointmentUid)
        {
            var control = new ControlAppointmentEdit();
            BusinessObject.Appointment appointment = new AppointmentFactory(control.ObjectContext).CreateObject();
            appointmentUid = appointment.AppointmentUid;
            appointment.PatientUid = patientUid;
            appointment.CalendarUid = calendarUid;
            appointment.AppointmentTypeUid = appointmentTypeUid;
            ListAppointmentType type = appointment.AppointmentType;
            appointment.Duration = type != null && type.Duration > 0 ? type.Duration : 15;
            appointment.StartDateTime = FindDate(startDateTime, findValue, findTimeFrame);
            appointment.EndDateTime = appointment.StartDateTime.AddMinutes(appointment.Duration);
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
            var control = new ControlAppointmentEdit { ObjectContext = appointment.Context };
            control.LoadAppointment(appointment);
            using (var form = new FormEdit("Appointment", appointment.AppointmentUid, control))
            {
                if (form.ShowDialog(parentForm) != DialogResult.OK)
                {
                    control.ObjectContext = null;
                    return false;
                }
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
                control.StoreAppointment();
                if (!control.SaveData(false))
                {
                    return false;
                }
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(BusinessObject.Appointment), appointment.AppointmentUid, appointment.PatientUid);
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), appointment.CalendarUid, appointment.StartDateTime);
                return true;
            }
        }

        private static DateTime FindDate(DateTime from, int value, string timeFrame)
        {
            switch (timeFrame)
            {
                case "Days": return from.AddDays(value);
                case "Weeks": return from.AddDays(7 * value);
                case "Months": return from.AddMonths(value);
                case "Years": return from.AddYears(value);
                default: return from;
            }
        }

        private void LoadAppointment(BusinessObject.Appointment appointment)
        {
            Appointment = appointment;
            startDateTime.Value = appointment.StartDateTime;
            duration.Value = appointment.Duration;
            reason.Text = appointment.Reason;
        }

        private void StoreAppointment()
        {
            Appointment.StartDateTime = startDateTime.Value;
            Appointment.Duration = (int)duration.Value;
            Appointment.EndDateTime = startDateTime.Value.AddMinutes((int)duration.Value);
            Appointment.Reason = reason.Text;
        }
    }
}
