using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// Takes appointments off the user's clipboard and tells the clipboard screens that it changed.
    /// </summary>
    public static class AppointmentClipboardUtls
    {
        /// <summary>Tells the clipboard screens that the clipboard changed.</summary>
        public static void UpdateRefresh(Guid appointmentUid, DateTime when)
        {
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), appointmentUid, when);
        }

        /// <summary>
        /// Takes the appointment off the user's clipboard and releases its claim in the database.
        /// </summary>
        public static void RemoveFromClipboard(Guid appointmentUid)
        {
            CurrentUser.AppointmentClipboardList.Remove(appointmentUid);
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                BusinessObject.Appointment appointment = new AppointmentFactory(objectContext).FindObject(appointmentUid);
                if (appointment != null && appointment.ClipboardUserUid != Guid.Empty)
                {
                    appointment.ClipboardUserUid = Guid.Empty;
                    objectContext.SaveChanges();
                }
            }
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), appointmentUid);
        }
    }
}
