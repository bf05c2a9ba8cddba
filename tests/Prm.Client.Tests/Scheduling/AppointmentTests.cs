/*
 * Tests the cyviRix.Appointment script functions as the desktop calendar's and the checkout's
 * browser pages call them. These cover booking from a slot, booking and editing follow-ups from a
 * checkout, editing an appointment, and removing a templated allocation. A Scheduling session
 * answers the dialogs those functions open, through Answer and AnswerEdit, and may be given a
 * right by name. Each test runs script on a page, checks its return value, and then reads the
 * saved rows back through Scheduling.Rows.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using Neo.Core;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>Booking, opening and un-allocating through cyviRix.Appointment on the desktop calendar's and the checkout's pages.</summary>
    [Collection("WinForms")]
    public class AppointmentTests
    {
        /// <summary>
        /// The calendar control must be on a form for its browser to run script; the returned view
        /// is where the script is run.
        /// </summary>
        private static WebView Page(PrmDOForm form)
        {
            var panel = new ControlDesktopCalendar(form);
            form.Controls.Add(panel);
            return panel.WebBrowser.axWebBrowser;
        }

        [Fact]
        public void BookingFromASlotSavesTheAppointmentTheEditorGives()
        {
            using (var session = new Scheduling())
            using (var form = new PrmDOForm())
            {
                Guid calendar = Scheduling.Calendar("Room 1", BookingLevels.AllowMany);
                Guid type = Scheduling.Insert(typeof(ListAppointmentType), "Name", "Consult", "Duration", 45);
                // When the appointment editor opens, its "reason" box is filled in, so the saved
                // row shows what the editor gave.
                session.AnswerEdit<TextBox>("reason", box => box.Text = "Back pain");

                Assert.Equal(true, Scheduling.Run(Page(form), "cyviRix.Appointment.AddAppointmentJSScheduler('" + calendar + "', '2030-03-04 10:15', '" + type + "')"));

                DataRow booked = Scheduling.Rows(typeof(Appointment), "CalendarUid = '" + calendar + "'")[0];
                Assert.Equal("Back pain", booked["Reason"]);
                Assert.Equal(new DateTime(2030, 3, 4, 10, 15, 0), booked["StartDateTime"]);
                // The end time is the start plus the type's 45-minute duration: 10:15 + 45 min =
                // 11:00.
                Assert.Equal(new DateTime(2030, 3, 4, 11, 0, 0), booked["EndDateTime"]);
                Assert.Equal(type, booked["AppointmentTypeUid"]);
            }
        }

        [Fact]
        public void FollowUpsOfTheCheckoutAreBookedTwoWeeksAheadLinkedToTheVisitPlanAndEdited()
        {
            using (var session = new Scheduling())
            {
                Guid calendar = Scheduling.Calendar("Room 2", BookingLevels.AllowMany);
                Guid patient = Scheduling.Insert(typeof(Person), "FirstName", "Cy", "LastName", "Dee");
                Guid checkedOut = Scheduling.Appointment(calendar, patient, DateTime.Today.AddHours(9), 15);
                Guid visit = Scheduling.Insert(typeof(Visit), "PatientUid", patient, "AppointmentUid", checkedOut);
                Guid plan = Scheduling.Insert(typeof(VisitPlan), "VisitUid", visit);
                Guid booked = Scheduling.Appointment(calendar, patient, new DateTime(2030, 5, 6, 14, 30, 0), 15);
                // One recall asks for a return in 2 weeks with no appointment yet; the other is
                // already linked to the booked appointment.
                Scheduling.Insert(typeof(PatientRecall), "VisitUid", visit, "ReturnDateNumber", 2, "ReturnDatePeriod", "weeks");
                Scheduling.Insert(typeof(PatientRecall), "VisitUid", visit, "AppointmentUid", booked);
                // As Program.Main sets it.
                PrmApplication.ApplicationContext.DependencyService = new Prm.Client.PrmClientDependencyService();
                using (var checkout = new FormCheckout(checkedOut))
                {
                    WebView page = checkout.WebBrowser.axWebBrowser;
                    // The follow-up HTML holds addAppointment(...) and editAppointment(...) links;
                    // the regexes below take their argument lists and pass them to
                    // cyviRix.Appointment.
                    string followUp = (string)Scheduling.Run(page, "cyviRix.Checkout.FollowUpHTML()");
                    DateTime opened = DateTime.MinValue;
                    session.Answer(form =>
                    {
                        // The editor's start date is captured before OK, to check where the new
                        // booking was placed.
                        opened = ((DateTimePicker)form.Controls.Find("startDateTime", true)[0]).Value;
                        form.DialogResult = DialogResult.OK;
                    });

                    // The links' script: addAppointment(...) and editAppointment(...) call cyviRix.Appointment.
                    Assert.Equal(true, Scheduling.Run(page, "cyviRix.Appointment.AddAppointmentJSCheckout(" + Regex.Match(followUp, @"addAppointment\(([^)]*)\)").Groups[1].Value + ")"));
                    // A return of 2 weeks places the booking 14 days from today.
                    Assert.Equal(DateTime.Today.AddDays(14), opened.Date);
                    // The new appointment's uid is stored on the visit plan as FUAppointmentUid.
                    object followUpUid = Scheduling.Rows(typeof(VisitPlan), "VisitPlanUid = '" + plan + "'")[0]["FUAppointmentUid"];
                    Assert.Equal(DateTime.Today.AddDays(14), ((DateTime)Scheduling.Rows(typeof(Appointment), "AppointmentUid = '" + followUpUid + "'")[0]["StartDateTime"]).Date);

                    session.AnswerEdit<TextBox>("reason", box => box.Text = "Recheck");
                    // The edit link belongs to the recall already linked to the booked
                    // appointment, so that row must take the new reason.
                    Assert.Equal(true, Scheduling.Run(page, "cyviRix.Appointment.EditAppointment(" + Regex.Match(followUp, @"editAppointment\(([^)]*)\)").Groups[1].Value + ")"));
                    Assert.Equal("Recheck", Scheduling.Rows(typeof(Appointment), "AppointmentUid = '" + booked + "'")[0]["Reason"]);
                }
            }
        }

        [Fact]
        public void OpeningAnAppointmentSavesWhatTheEditorChanged()
        {
            using (var session = new Scheduling())
            using (var form = new PrmDOForm())
            {
                Guid calendar = Scheduling.Calendar("Room 3", BookingLevels.AllowMany);
                // The appointment's patient is a fresh uid with no Person row.
                Guid appointment = Scheduling.Appointment(calendar, Guid.NewGuid(), new DateTime(2030, 5, 6, 9, 0, 0), 15);
                session.AnswerEdit<TextBox>("reason", box => box.Text = "Changed");

                Assert.Equal(true, Scheduling.Run(Page(form), "cyviRix.Appointment.EditAppointment('" + appointment + "')"));

                Assert.Equal("Changed", Scheduling.Rows(typeof(Appointment), "AppointmentUid = '" + appointment + "'")[0]["Reason"]);
            }
        }

        [Fact]
        public void RemovingAnAllocationTakesTheSlotOutOnThatDayOnlyWithTheRight()
        {
            Guid calendar = Scheduling.Calendar("Room 4", BookingLevels.AllowMany);
            Guid type = Scheduling.Insert(typeof(ListAppointmentType), "Name", "Surgery", "Blocking", true);
            Guid head = Scheduling.Insert(typeof(ListCalendarTemplateHead), "Name", "Week", "NumDays", (short)7);
            Scheduling.Insert(typeof(RelCalendarCalendarTemplateHead), "CalendarUid", calendar, "CalendarTemplateHeadUid", head, "StartDate", new DateTime(2030, 6, 3), "ZIndex", 1);
            Guid day = Scheduling.Insert(typeof(ListCalendarTemplateDay), "CalendarTemplateHeadUid", head, "TemplateDay", (short)1, "IsOpen", true, "Inactive", false);
            // The slot runs from 540 to 600, which the removal names as 09:00 to 10:00; the
            // exclusion's Duration of 60 is their difference.
            Scheduling.Insert(typeof(ListCalendarTemplateDaySlot), "CalendarTemplateDayUid", day, "StartTime", (short)540, "EndTime", (short)600, "AppointmentTypeUid", type);
            string remove = "cyviRix.Appointment.RemoveAllocation('" + calendar + "', '2030-06-10 09:00', '" + type + "', '09:00', '10:00')";

            using (var session = new Scheduling())
            using (var form = new PrmDOForm())
            {
                // Without the right, the OK answer must still be used, so a dialog is shown; the
                // call returns false and writes no exclusion.
                session.Answer(DialogResult.OK);
                Assert.Equal(false, Scheduling.Run(Page(form), remove));
                Assert.True(session.AllAnswered);
                Assert.Empty(Scheduling.Rows(typeof(RelCalendarTemplateHeadDaySlotExclude), "AppointmentTypeUid = '" + type + "'"));
            }
            // With the "appointmentallocationdelete" right, the answer Yes to the confirmation
            // lets the removal go ahead.
            using (var session = new Scheduling("appointmentallocationdelete"))
            using (var form = new PrmDOForm())
            {
                session.Answer(DialogResult.Yes);
                Assert.Equal(true, Scheduling.Run(Page(form), remove));

                Assert.Equal((short)60, Scheduling.Rows(typeof(RelCalendarTemplateHeadDaySlotExclude), "AppointmentTypeUid = '" + type + "'")[0]["Duration"]);
                using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    // The blocked time is gone only on the day removed; seven days later the same
                    // template slot is still allocated.
                    Assert.Empty(ListCalendar.InAllocatedBlockedTime(context, calendar, new DateTime(2030, 6, 10, 9, 0, 0), new DateTime(2030, 6, 10, 9, 30, 0)));
                    Assert.Single(ListCalendar.InAllocatedBlockedTime(context, calendar, new DateTime(2030, 6, 17, 9, 0, 0), new DateTime(2030, 6, 17, 9, 30, 0)));
                }
            }
        }
    }
}
