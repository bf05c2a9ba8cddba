/*
 * Gives script in a hosted page access to appointment actions and schedule data. Each call parses
 * GUID and date strings, then hands off to the appointment editors, the calendar template records
 * or the enclosing calendar control. Adding and editing go through ControlAppointmentEdit with the
 * parent form. Removing a template slot writes an exclusion record, saves the object context and
 * sends a calendar update notice. The overview XML is built from the enclosing
 * ControlDesktopCalendar's current list, exported with extra attributes and cached in _xmlData.
 * The status names and colors are static fields, so they are loaded once and shared by every
 * instance.
 */
namespace cyviRix.Prm.Client.Web.External
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using System.Threading.Tasks;
    using Neo.Core;
    using Neo.Framework;

    using cyviRix.FrameworkBO;
    using cyviRix.FrameworkBO.AppService;
    using cyviRix.Framework.Xml;

    using cyviRix.Prm.BusinessObject;
    using cyviRix.Prm.BusinessObject.Interfaces;
    using cyviRix.Prm.Client.Data;
    using cyviRix.Prm.Client.UI.BaseControls;
    using cyviRix.Prm.Client.UI.Declarations;
    using cyviRix.Prm.Client.UI.Desktop;
    using cyviRix.Prm.Client.UI.MemberAndStaff;
    using cyviRix.Prm.Client.UI.PatientAccount;
    using cyviRix.Prm.Client.UI.PrmAdminControls;
    using cyviRix.Prm.Client.UI.PrmClinicalControls;
    using cyviRix.Prm.Client.UI.PrmClinicalManagement;
    using cyviRix.Prm.Client.UI.PrmFramework;
    using cyviRix.Prm.Client.UI.PrmGeneralControls;
    using cyviRix.Prm.Client.UI.PrmPatientControls;
    using cyviRix.Prm.Client.UI.PrmPatientManagement;
    using cyviRix.Prm.Client.UI.PrmPreferenceControls;
    using cyviRix.Prm.Client.UI.PrmWorkflowControls;
    using cyviRix.Prm.Client.UI.RecallInterface;
    using cyviRix.Prm.Client.UI.Scheduler;
    using cyviRix.Prm.Client.UI.StatusInterface;
    using cyviRix.Prm.Client.UI.ReportingControls;
    using cyviRix.Prm.Client.UtilityLibrary;

    /// <summary>
    /// This class provides the support to create Appointment object from java script
    /// </summary>
    public class Appointment : ExternalHandler
    {
        /// <summary>
        /// Static cache of the checked-in and discharged status names and colors, filled by
        /// loadStaticStatusColors; an empty check-in name means it has not been loaded yet.
        /// </summary>
        private static string _checkinStatusName = string.Empty;
        private static int _checkinStatusColor = 0;

        private static string _dischargeStatusName = string.Empty;
        private static int _dischargeStatusColor = 0;
        /// <summary>
        /// Date of the last overview build, or now when no calendar applies; AppointmentDate
        /// formats it for the overview's dt attribute.
        /// </summary>
        private DateTime _apptDate;

        /// <summary>
        /// Holds a &lt;root/&gt; document whose single child is the exported overview;
        /// OverviewAppointmentXMLString rebuilds it on every read.
        /// </summary>
        private XmlDocument _xmlData;

        /// <summary>
        /// Reused across ShowContextMenu calls; its items are cleared and refilled each time.
        /// </summary>
        private PrmContextMenu contextMenu;

        /// <summary>
        /// Nearest ControlDesktopCalendar ancestor of the parent control, found in the constructor
        /// and used by LastScrollPosition.
        /// </summary>
        protected cyviRix.Prm.Client.UI.Desktop.ControlDesktopCalendar controlDesktopCalendar;

        /// <summary>
        /// Initializes a new instance of the Appointment class.
        /// </summary>
        /// <param name="parentForm">Parent form.</param>
        /// <param name="parentControl">Parent control.</param>
        public Appointment(PrmDOForm parentForm, System.Windows.Forms.UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // The menu takes the image list owned by the application context, which is why Dispose
            // detaches it before disposing the menu.
            this.contextMenu = new PrmContextMenu(this.components);
            this.contextMenu.ImageList = PrmApplication.ApplicationContext.MenuToolbarImageList;

            this.controlDesktopCalendar = Uty.GetParentControl<ControlDesktopCalendar>(parentControl);
        }

        public override void Dispose()
        {
            if (!this.contextMenu.IsDisposed)
            {
                // The image list belongs to the application context, so it is unhooked rather than
                // disposed with the menu.
                this.contextMenu.ImageList = null;
                this.contextMenu.Dispose();
            }

            base.Dispose();
        }


        /// <summary>
        /// This function allows user to add a new appointment from calendar
        /// </summary>
        /// <returns>True if a new appointment was added; otherwise False</returns>
        public bool AddAppointment()
        {
            // Opens the new-appointment editor on the current user's calendar at the current time,
            // with no patient and no appointment type.
            return this.AddAppointment(objectContext, Guid.NewGuid(), PrmApplication.ApplicationContext.CurrentUser.CalendarUid, Guid.Empty, DateTime.Now, Guid.Empty, 0, null);
        }

        public bool AddAppointmentJSScheduler(string sCalendarUid, string sApptDateTime, string sApptTypeUid)
        {

            try
            {
                // A null or empty type string maps to Guid.Empty; a malformed GUID or date throws,
                // is shown through ExceptionUI, and the method returns false.
                return this.AddAppointment(objectContext, Guid.NewGuid(), new Guid(sCalendarUid), Guid.Empty, DateTime.Parse(sApptDateTime), sApptTypeUid == null || sApptTypeUid == "" ? Guid.Empty : new Guid(sApptTypeUid), 0, null);
            }
            catch (Exception exp)
            {

                ExceptionUI.DisplayException(exp);
                return false;
            }

        }

        /// <summary>
        /// Adds a template exclusion for one slot. It needs the appointmentallocationdelete right,
        /// a calendar with a template relation covering the given time, and a Yes answer. It
        /// returns true only after saving and notifying; otherwise it returns false without
        /// changes.
        /// </summary>
        public bool RemoveBlockedSlot(string sCalendarUid, string sApptDateTime, string sApptTypeUid, string startTime, string endTime)
        {

            bool IsAllowAccess = PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(null, "appointmentallocationdelete", false);
            if (!IsAllowAccess)
                return false;


            // Parsing happens outside any try, so a malformed GUID or date throws to the script
            // caller instead of returning false.
            Guid calendarUid = new Guid(sCalendarUid);
            Guid apptTypeUid = sApptTypeUid == null || sApptTypeUid == "" ? Guid.Empty : new Guid(sApptTypeUid);
            DateTime dtApptFindTime = DateTime.Parse(sApptDateTime);

            if (calendarUid != Guid.Empty)
            {
                ListCalendar listCalendar = listCalendarFactory.FindObject(calendarUid);


                if (listCalendar != null && listCalendar.RelCalendarCalendarTemplateHeadCalendar != null)
                {
                    // Finds the template relation in effect at the requested date and time; null
                    // means no template covers it and nothing is excluded.
                    RelCalendarCalendarTemplateHead relCalendarTemplateHead = listCalendar.CalendarUtilities.GetCalendarTemplateRelation(dtApptFindTime);

                    if (relCalendarTemplateHead != null)
                    {

                        // The default button is No, so pressing Enter declines and the method
                        // returns false.
                        if (MessageBox.Show("Do you want to remove the template allocation for this slot?", "Confirm Removing Template Slot", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            RelCalendarTemplateHeadDaySlotExcludeFactory dayFactory = new RelCalendarTemplateHeadDaySlotExcludeFactory(this.objectContext);
                            RelCalendarTemplateHeadDaySlotExclude dayExclude = dayFactory.CreateObject();

                            dayExclude.RelCalendarCalendarTemplateHeadUid = relCalendarTemplateHead.RelCalendarCalendarTemplateHeadUid;
                            dayExclude.Date = dtApptFindTime;
                            // The start is stored as minutes since midnight: a slot at 09:30 gives
                            // 570.
                            TimeSpan time = dtApptFindTime.Subtract(dtApptFindTime.Date);
                            dayExclude.StartTime = Convert.ToInt16(time.TotalMinutes);
                            dayExclude.AppointmentTypeUid = apptTypeUid;

                            // Duration is set only when both bounds are given; otherwise the
                            // exclusion is saved without one.
                            if (!string.IsNullOrEmpty(startTime) && !string.IsNullOrEmpty(endTime))
                            {

                                DateTime blockStartTime = Convert.ToDateTime(startTime);
                                DateTime blockEndTime = Convert.ToDateTime(endTime);

                                // Only the time of day counts, so 09:00 to 09:45 gives 45; an end
                                // before the start gives a negative length.
                                Int16 blockLength = (Int16)blockEndTime.TimeOfDay.Subtract(blockStartTime.TimeOfDay).TotalMinutes;

                                dayExclude.Duration = blockLength;
                            }


                            // The exclusion is saved to the shared object context before the
                            // notice names this calendar and time.
                            this.objectContext.SaveChanges(true);
                            PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), calendarUid, dtApptFindTime);
                            return true;


                        }

                    }
                }
            }

            return false;

        }

        /// <summary>
        /// Takes the same access check, lookup, confirmation, exclusion record, save and notice as
        /// RemoveBlockedSlot, with the same parameters and results.
        /// </summary>
        public bool RemoveAllocation(string sCalendarUid, string sApptDateTime, string sApptTypeUid, string startTime, string endTime)
        {
            bool IsAllowAccess = PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(null, "appointmentallocationdelete", false);
            if (!IsAllowAccess)
                return false;


            Guid calendarUid = new Guid(sCalendarUid);
            Guid apptTypeUid = sApptTypeUid == null || sApptTypeUid == "" ? Guid.Empty : new Guid(sApptTypeUid);
            DateTime dtApptFindTime = DateTime.Parse(sApptDateTime);

            if (calendarUid != Guid.Empty)
            {
                ListCalendar listCalendar = listCalendarFactory.FindObject(calendarUid);


                if (listCalendar != null && listCalendar.RelCalendarCalendarTemplateHeadCalendar != null)
                {
                    RelCalendarCalendarTemplateHead relCalendarTemplateHead = listCalendar.CalendarUtilities.GetCalendarTemplateRelation(dtApptFindTime);

                    if (relCalendarTemplateHead != null)
                    {

                        if (MessageBox.Show("Do you want to remove the template allocation for this slot?", "Confirm Removing Template Slot", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            RelCalendarTemplateHeadDaySlotExcludeFactory dayFactory = new RelCalendarTemplateHeadDaySlotExcludeFactory(this.objectContext);
                            RelCalendarTemplateHeadDaySlotExclude dayExclude = dayFactory.CreateObject();

                            dayExclude.RelCalendarCalendarTemplateHeadUid = relCalendarTemplateHead.RelCalendarCalendarTemplateHeadUid;
                            dayExclude.Date = dtApptFindTime;
                            TimeSpan time = dtApptFindTime.Subtract(dtApptFindTime.Date);
                            dayExclude.StartTime = Convert.ToInt16(time.TotalMinutes);
                            dayExclude.AppointmentTypeUid = apptTypeUid;

                            if (!string.IsNullOrEmpty(startTime) && !string.IsNullOrEmpty(endTime))
                            {

                                DateTime blockStartTime = Convert.ToDateTime(startTime);
                                DateTime blockEndTime = Convert.ToDateTime(endTime);

                                Int16 blockLength = (Int16)blockEndTime.TimeOfDay.Subtract(blockStartTime.TimeOfDay).TotalMinutes;

                                dayExclude.Duration = blockLength;
                            }


                            this.objectContext.SaveChanges(true);
                            PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), calendarUid, dtApptFindTime);
                            return true;


                        }

                    }
                }
            }


            return false;

        }
        /// <summary>
        /// Opens the new-appointment editor for a patient, visit and optional recall, starting from
        /// now with a search offset given by the value and time frame. On success it may store the
        /// new appointment as the visit plan's follow-up.
        /// </summary>
        public bool AddAppointmentJSCheckout(string sCalendarUid, string sPatientUid, int iApptFindValue, string sApptFindTimeFrame, string sVisitUid, string sRecallUid)
        {
            Guid AppointmentUid;

            Guid PatientUid = new Guid(sPatientUid);
            Guid CalendarUid = new Guid(sCalendarUid);
            // sVisitUid must be a valid GUID; sRecallUid may be null, but an empty string would
            // throw.
            Guid visitUid = new Guid(sVisitUid);

            Guid? recallUid = sRecallUid != null ? new Guid(sRecallUid) : (Guid?)null;

            bool result = AddAppointment(objectContext, PatientUid, DateTime.Now, Guid.Empty, iApptFindValue, sApptFindTimeFrame, CalendarUid, visitUid, recallUid, out AppointmentUid);

            if (result == true)
            {
                var recall = recallUid != null ? patientRecallFactory.FindObject((Guid)recallUid) : null;

                // The follow-up link is written when there is no recall or the recall has no
                // VisitPlanDiagnosisRecall entries; otherwise the visit plan is left unchanged.
                if (recall == null || recall.VisitPlanDiagnosisRecall == null || recall.VisitPlanDiagnosisRecall.Count == 0)
                {
                    Visit visit = this.visitFactory.FindObject(visitUid);
                    // Assumes the visit exists and has a VisitPlanVisit record; the change is
                    // saved immediately.
                    visit.VisitPlanVisit.FUAppointmentUid = AppointmentUid;
                    this.objectContext.SaveChanges(true);
                }
            }

            return result;
        }


        /// <summary>
        /// Forwards the patient, calendar, time, type, search offset, visit and recall to
        /// ControlAppointmentEdit.NewAppointment and returns the created appointment's GUID through
        /// the out parameter.
        /// </summary>
        private bool AddAppointment(ObjectContext context, Guid PatientUid, DateTime ApptDateTime, Guid ApptTypeUid, int ApptFindValue, string ApptFindTimeFrame, Guid CalendarUid, Guid visitUid, Guid? recallUid, out Guid AppointmentUid)
        {
            return ControlAppointmentEdit.NewAppointment(parentForm, PatientUid, CalendarUid, ApptDateTime, ApptTypeUid, ApptFindValue, ApptFindTimeFrame, visitUid, recallUid, out AppointmentUid);
        }

        /// <summary>
        /// This function opens the new appointment editor.
        /// </summary>
        /// <param name="AppointmentUid">Appointment Unique Identifier</param>
        /// <param name="CalendarUid">Calendar Unique Identifier</param>
        /// <param name="PatientUid">Patient Unique Identifier</param>
        /// <param name="ApptDateTime">Appointment Date</param>
        /// <param name="ApptTypeUid">Appointment Type Unique Identifier</param>
        /// <param name="ApptFindValue">Appointment Find Time Value</param>
        /// <param name="ApptFindTimeFrame">Appointment Find Time Frame</param>
        /// <returns>True if new appointment was selected; otherwise False</returns>
        private bool AddAppointment(ObjectContext context, Guid AppointmentUid, Guid CalendarUid, Guid PatientUid, DateTime ApptDateTime, Guid ApptTypeUid, int ApptFindValue, string ApptFindTimeFrame)
        {
            // Only the patient, calendar, type and date/time reach the editor, with Guid.Empty in
            // the third position.
            return ControlAppointmentEdit.NewAppointment(parentForm, PatientUid, CalendarUid, Guid.Empty, ApptTypeUid, ApptDateTime);
        }

        public bool EditAppointment(string AppointmentUid)
        {
            return (this.EditAppointment(new Guid(AppointmentUid)));
        }

        public bool EditAppointment(Guid AppointmentUid)
        {
            // The PrmCursor lives for the duration of the edit call and is disposed when it
            // returns; false is passed where EditAppointmentModalDialog passes true.
            using (new PrmCursor(parentForm))
            {
                return (ControlAppointmentEdit.ModifyAppointment(parentForm, AppointmentUid, false));
            }

        }
        

        /// <summary>
        /// Makes the same editor call as EditAppointment but with the last argument true and
        /// without the PrmCursor scope.
        /// </summary>
        public bool EditAppointmentModalDialog(string AppointmentUid)
        {

            Guid appointmentUid = new Guid(AppointmentUid);
            return (ControlAppointmentEdit.ModifyAppointment(parentForm, appointmentUid, true));

        }


        /// <summary>
        /// X and Y are relative to the parent control and are converted to screen coordinates; the
        /// menu is rebuilt from a PatientContextMenu for this appointment only.
        /// </summary>
        public void ShowContextMenu(string sApptUid, int X, int Y)
        {
            Guid apptUid = new Guid(sApptUid);

            contextMenu.Items.Clear();
            PatientContextMenu patMenu = new PatientContextMenu(ParentForm, Guid.Empty, apptUid, Guid.Empty);
            patMenu.AppendMenu(contextMenu);

            contextMenu.Show(ParentControl.PointToScreen(new Point(X, Y)));
        }

        public void ViewExistingNote(string sVisitUid)
        {
            Visit visit = visitFactory.FindObject(new Guid(sVisitUid));
            // A DBNull AppointmentUid on the visit is passed as Guid.Empty rather than read.
            cyviRix.Prm.Client.UI.MainMenu.OpenFullNoteComposer(parentForm, visit.PatientUid, visit.IsDBNullValue("AppointmentUid") ? Guid.Empty : visit.AppointmentUid, visit.VisitUid);
        }

        /// <summary>
        /// Loads both statuses only while the check-in name is empty; after that every instance
        /// reuses the static values.
        /// </summary>
        private void loadStaticStatusColors(ObjectContext context)
        {
            if (Appointment._checkinStatusName == String.Empty)
            {
                ListAppointmentStatus status = new ListAppointmentStatusFactory(context).FindObject(SystemGuid.CheckedInAppointmentStatusUid);
                Appointment._checkinStatusName = status.Name;
                Appointment._checkinStatusColor = status.Color;

                status = new ListAppointmentStatusFactory(context).FindObject(SystemGuid.DischargedAppointmentStatusUid);
                Appointment._dischargeStatusName = status.Name;
                Appointment._dischargeStatusColor = status.Color;
            }
        }

        /// <summary>
        /// Writes the four cached status values as attributes on the element; colors are written as
        /// their integer text.
        /// </summary>
        private void setStaticColors(ObjectContext context, XmlElement xmlElement)
        {
            XmlAttribute xmlAttr = null;
            loadStaticStatusColors(context);

            xmlAttr = xmlElement.OwnerDocument.CreateAttribute("checkinStatusName");
            xmlAttr.Value = _checkinStatusName;
            xmlElement.Attributes.Append(xmlAttr);

            xmlAttr = xmlElement.OwnerDocument.CreateAttribute("checkinStatusColor");
            xmlAttr.Value = _checkinStatusColor.ToString();
            xmlElement.Attributes.Append(xmlAttr);

            xmlAttr = xmlElement.OwnerDocument.CreateAttribute("dischargeStatusName");
            xmlAttr.Value = Appointment._dischargeStatusName;
            xmlElement.Attributes.Append(xmlAttr);

            xmlAttr = xmlElement.OwnerDocument.CreateAttribute("dischargeStatusColor");
            xmlAttr.Value = _dischargeStatusColor.ToString();
            xmlElement.Attributes.Append(xmlAttr);

        }
        /// <summary>
        /// Rebuilds _xmlData as &lt;root/&gt;. When the form sits in a desktop calendar and the
        /// user has a calendar, it imports the exported appointment list with date, view, patient
        /// count, status and ready-to-discharge attributes. Otherwise the root stays empty and the
        /// date becomes now.
        /// </summary>
        private void GetOverviewAppointments()
        {
            _xmlData = new System.Xml.XmlDocument();
            _xmlData.LoadXml("<root/>");
            
            ControlDesktopCalendar controlCalendar = ControlUtility.FindParentControl<ControlDesktopCalendar>(parentControl);

            if (controlCalendar != null && PrmApplication.ApplicationContext.CurrentUser.CalendarUid != Guid.Empty)
            {
                _apptDate = controlCalendar.SelectedDate;


                // More than one selected calendar selects the dispatcher view, reported to script
                // as showCalendar="1".
                ScheduleViewType viewType = controlCalendar.SelectedCalendars.Count > 1 ? ScheduleViewType.Dispatcher : ScheduleViewType.List;

                var viewAppointmentList = controlCalendar.EntityList as IEntityObjectList<ViewAppointment>;
                // If the calendar's list is not of ViewAppointment, the method returns with an
                // empty root but with _apptDate already set to the selected date.
                if (viewAppointmentList == null)
                    return;

                // Apply sort to list before converting to XML in order to avoid an extra translation.
                string columnName = controlCalendar.SortColumn;

                if (!String.IsNullOrEmpty(columnName))
                    viewAppointmentList.Sort(columnName, controlCalendar.SortDirection);

                // The export and the patient count run as two tasks over the same sorted list; the
                // Result reads below block until each finishes.
                var scheduleList = Task.Run(() => {
                        InterfaceExport exp = new InterfaceExport();
                        return exp.Export("ViewAppointments", (System.Collections.IList)viewAppointmentList);
                });


                //patients count
                var numPatAppointments = Task.Run(() => { 
                    // Counts rows that carry a patient: five rows of which two have Guid.Empty as
                    // PatientUid give 3.
                    int count = 0;
                    foreach (var va in viewAppointmentList)
                    {
                        if (va.PatientUid != Guid.Empty)
                            count++;
                    }
                    return count;
                });

                XmlDocument xmlOverview = scheduleList.Result;
                xmlOverview.DocumentElement.SetAttribute("dt", AppointmentDate);
                xmlOverview.DocumentElement.SetAttribute("showCalendar", viewType == ScheduleViewType.Dispatcher ? "1" : "0");
                xmlOverview.DocumentElement.SetAttribute("patientAppointmentCount", numPatAppointments.Result.ToString());

                setStaticColors(viewAppointmentFactory.Context, xmlOverview.DocumentElement);

                XmlElement element = null;

                if (PrmApplication.ApplicationContext != null)
                {
                    // A ReadyToDischarge element under the user's AppointmentStatus settings is
                    // enough; only when it is absent is the system status looked up in the table.
                    XmlElement status = ((ICurrentUserBase)PrmApplication.ApplicationContext.CurrentUser).GetElement("AppointmentStatus", true);
                    if (status != null)
                        element = XmlUtil.GetElement(status, "./ReadyToDischarge", false);
                }

                var readyToDischarge = element == null ? viewAppointmentFactory.Context.GetObjectFromTable<ListAppointmentStatus>(SystemGuid.ReadyToDischageAppointmentStatusUid) : null;
                
                // An error box is shown only when neither source exists; in every other case the
                // attribute carries the system ready-to-discharge GUID.
                if (element == null && readyToDischarge == null)
                {
                    MessageBox.Show(this.ParentControl, "The Ready To Discharge appointment status is missing", "Error");
                }
                else
                {                           
                    xmlOverview.DocumentElement.SetAttribute("ReadyToDischargeUid", SystemGuid.ReadyToDischageAppointmentStatusUid.ToString());
                }
                
                    // The finished overview root is copied into _xmlData as the child of <root/>.
                    _xmlData.DocumentElement.AppendChild(_xmlData.ImportNode(xmlOverview.DocumentElement, true));
            }
            else
            {
                // Without a calendar control or a user calendar, the date falls back to now and no
                // overview is added.
                _apptDate = System.DateTime.Now;
            }

        }

        /// <summary>
        /// Each factory property returns a new factory bound to the current objectContext on every
        /// access.
        /// </summary>
        private ListAppointmentTypeFactory listAppointmentTypeFactory
        {
            get { return new ListAppointmentTypeFactory(this.objectContext); }
        }

        private ListCalendarFactory listCalendarFactory
        {
            get { return new ListCalendarFactory(objectContext); }
        }

        private PatientRecallFactory patientRecallFactory
        {
            get { return new PatientRecallFactory(objectContext); }
        }

        private ViewAppointmentFactory viewAppointmentFactory
        {
            get { return new ViewAppointmentFactory(objectContext); }
        }

        private VisitFactory visitFactory
        {
            get { return new VisitFactory(objectContext); }
        }

        public string AppointmentDate
        {
            get
            {
                // Short date pattern of the current culture, as used for the overview's dt
                // attribute.
                return _apptDate.ToString("d");
            }
        }

        /// <summary>
        /// Rebuilds the overview on every read and returns the inner XML of &lt;root/&gt;, which is
        /// the overview element itself; any exception becomes an &lt;error&gt; element holding the
        /// message.
        /// </summary>
        public string OverviewAppointmentXMLString
        {
            get
            {
                try
                {
                    GetOverviewAppointments();

                    return _xmlData.DocumentElement.InnerXml;

                }
                catch (Exception exp)
                {
                    return "<error>" + exp.Message + "</error>";
                }

            }
        }

        /// <summary>
        /// Builds the overview only when nothing is cached; later reads return the same document
        /// until OverviewAppointmentXMLString rebuilds it.
        /// </summary>
        public XmlDocument OverviewAppointmentXML
        {
            get
            {
                if (_xmlData == null)
                    GetOverviewAppointments();

                return _xmlData;
            }
        }

        /// <summary>
        /// Reads and writes the scroll position kept on the calendar control found at construction.
        /// </summary>
        public int LastScrollPosition
        {
            get { return controlDesktopCalendar.LastScrollPosition; }
            set { controlDesktopCalendar.LastScrollPosition = value; }
        }
    }
}
