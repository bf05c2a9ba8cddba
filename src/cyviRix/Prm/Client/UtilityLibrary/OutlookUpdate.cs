using System;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;
using Outlook;

namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>Copies the user's coming appointments into the user's Outlook calendar.</summary>
    public class OutlookUpdate
    {
        /// <summary>
        /// Sends the appointments of the user's calendar from today for the days the settings name
        /// (attribute SyncDays, default 30) to Outlook.
        /// </summary>
        public void UpdateAppointments(ObjectContext objectContext, XmlElement settings, Guid userUid)
        {
            int days;
            if (!int.TryParse(settings.GetAttribute("SyncDays"), out days))
            {
                days = 30;
            }
            Guid calendarUid = PrmApplication.ApplicationContext.CurrentUser.CalendarUid;
            foreach (Appointment appointment in new AppointmentFactory(objectContext).Find("CalendarUid = {0} AND StartDateTime >= {1} AND StartDateTime < {2}", calendarUid, DateTime.Today, DateTime.Today.AddDays(days)))
            {
                OutlookCalendar.Save(appointment.AppointmentUid, appointment.Reason, appointment.StartDateTime, appointment.EndDateTime);
            }
        }
    }
}
