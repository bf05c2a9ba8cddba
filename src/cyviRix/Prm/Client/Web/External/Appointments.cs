/*
 * Serves a patient's appointment list as HTML to a browser-hosted page, and adds a patient toolbar
 * and a toggle for cancelled appointments. The constructor resolves the patient uid, adds both
 * toolbars and subscribes to appointment updates so the page refreshes when that patient's
 * appointments change. Dispose removes the toolbars and the subscription. DisplayAppointments and
 * DisplayFutureAppointments query the patient appointment view through GetAppointments and render
 * it with ConvertToHTML. ConvertToHTML drops cancelled rows unless includeCancelAppointments is
 * set, and that flag is read from and saved to a workstation setting. A static GetAppointments
 * overload and CalendarUids fetch appointments filtered by calendar.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using cyviRix.Framework.Util;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using log4net;
using Neo.Core;
using Neo.Core.Qualifiers;
using Appointment = cyviRix.Prm.BusinessObject.Appointment;

namespace cyviRix.Prm.Client.Web.External
{
		public class Appointments : ExternalHandler
		{
    #region Variables


    #endregion

    /// <summary>
    /// The patient uid must be resolved first, because the toolbar's patient graph is loaded with
    /// it and later queries filter on it.
    /// </summary>
    public Appointments(PrmDOForm parentForm, UserControl parentControl):base(parentForm, parentControl)
    {
      // If the patientUid from the parent is empty, fetch it from the query string.
      Guid patientUid = parentForm.PatientUid;
      if (patientUid == Guid.Empty)
      {
        // A query value that is not a valid Guid makes the Guid constructor throw, so the handler
        // cannot be built without a patient uid.
        patientUid = new Guid(FormBrowser.QueryString("PatientUid"));
        // Written back so GetAppointments and AppointmentUpdated compare against this same uid.
        parentForm.PatientUid = patientUid;
      }

      CreateAddInToolbar(parentForm.ObjectContext.FetchObjectGraph<cyviRix.Prm.BusinessObject.Patient>("LoadPatient", "@guid", patientUid, "@useCache", PrmApplication.ApplicationContext.CacheEnabled));
      CreateAppointmentsToolStrip();

      // Subscribe for update notifications from various places
      PrmApplication.ApplicationContext.ApplicationNotificationFactory.SubscribeBusinessObjectUpdated(typeof(cyviRix.Prm.BusinessObject.Appointment), AppointmentUpdated);
    }

    /// <summary>
    /// Notifications carry the patient uid as the first extra parameter. Any notification with no
    /// parameters, a non-Guid first parameter or another patient's uid is ignored, and so is one
    /// arriving when the form is not a PrmFormBrowser.
    /// </summary>
    private void AppointmentUpdated(Type businessObject, Guid uid, params object[] parms)
    {
      if (parms.Length > 0 && parms[0] is Guid && (Guid)parms[0] == parentForm.PatientUid && parentForm is PrmFormBrowser)
      {
        // Only update this browser window if the update was to the same patient
        ((PrmFormBrowser)this.parentForm).RefreshWebPage();
      }
    }

    public override void Dispose()
    {
      if (patientToolStrip != null)
      {
        patientToolStrip.Dispose();
      }
      if (appointmentsToolStrip != null)
      {
        appointmentsToolStrip.Dispose();
      }
      PrmApplication.ApplicationContext.ApplicationNotificationFactory.UnSubscribeBusinessObjectUpdated(typeof(cyviRix.Prm.BusinessObject.Appointment), this);
      base.Dispose();
    }

    protected void CreateAddInToolbar(cyviRix.Prm.BusinessObject.Patient patient)
    {
      // If there is already a PatientToolStrip somewhere in the toolbar container, just return.
      foreach (Control ctrl in parentForm.ToolStripContainer.TopToolStripPanel.Controls)
      {
        // If the form already has a patient toolbar, the method returns early and patientToolStrip
        // stays null, so Dispose only disposes a toolbar this handler created.
        if (ctrl is PatientToolStrip)
        {
          return;
        }
      }

      patientToolStrip = PatientToolStrip.AddPatientToolStrip(parentForm,
                                                              patient.PersonUid,
                                                              Guid.Empty,
                                                              Guid.Empty,
                                                              Guid.Empty,
                                                              PatientToolStrip.HideButtonsEnum.PatientCalendar);
    }

    protected PatientToolStrip patientToolStrip = null;

    protected void CreateAppointmentsToolStrip()
    {
      if (appointmentsToolStrip == null)
      {
        appointmentsToolStrip = new PrmToolStrip();
        parentForm.ToolStripContainer.TopToolStripPanel.Controls.Add(appointmentsToolStrip);
      }

      PrmToolStripButton btnShowCancelled = new PrmToolStripButton("btnShowCancelledAppointments", btnShowCancelledAppointments_Click);
      btnShowCancelled.DisplayStyle = ToolStripItemDisplayStyle.Text;
      btnShowCancelled.CheckOnClick = true;
      // The saved workstation setting, true by default, sets both the button's checked state and
      // the filter flag, so the two start in agreement.
      includeCancelAppointments = btnShowCancelled.Checked = PrmApplication.ApplicationContext.CurrentUser.GetSetting(SettingType.Workstation, "IncludeCancelledAppointments", true);
      // While cancelled rows are included, the label offers to hide them.
      btnShowCancelled.Text = includeCancelAppointments ? "Hide Cancelled Appointments" : "Show Cancelled Appointments";
      this.appointmentsToolStrip.Items.Add(btnShowCancelled);
    }

    protected PrmToolStrip appointmentsToolStrip = null;

    protected IEntityObjectList<ViewPatientAppointments> GetAppointments(DateTime? StartDate)
    {
      return this.GetAppointments(StartDate, Guid.Empty);
    }

    protected IEntityObjectList<ViewPatientAppointments> GetAppointments(DateTime? StartDate, Guid AppointmentUidToIgnore)
    {
			FetchSpecification fsPAppts = new FetchSpecification(typeof(ViewPatientAppointments));
			DynamicQualifier qual = new DynamicQualifier();
			
      // Results are always limited to the current patient. The start bound is inclusive and the
      // excluded appointment is optional. Rows are sorted by start time, so the HTML lists the
      // earliest first.
      qual.AppendCondition("PatientUid", this.ParentForm.PatientUid);
      if (StartDate.HasValue)
        qual.AppendCondition("StartDateTime", DynamicQualifier.ComparisonType.GreaterThanOrEqualTo, StartDate.Value);
      if (AppointmentUidToIgnore != Guid.Empty)
        qual.AppendCondition("AppointmentUid", DynamicQualifier.ComparisonType.NotEqualTo, AppointmentUidToIgnore);

			fsPAppts.Qualifier = qual.Qualifer;
			fsPAppts.SortOrderings = new PropertyComparer[] { new PropertyComparer("StartDateTime", SortDirection.Ascending) };
			
			return this.objectContext.GetObjects<ViewPatientAppointments>(fsPAppts);
    }
    
    public string ConvertToHTML(IEntityObjectList<ViewPatientAppointments> appointmentList)
    {
      // This message appears only for an empty query result. When every row is filtered out as
      // cancelled, the table keeps its column layout but has no rows.
      if (appointmentList.Count == 0)
      {
        return "<table id='tbBody'><tr><td><span class='std'>No appointments found!</span></td></tr></table>";
      }
      
      // Fixed table layout makes the browser use these column widths instead of sizing to content.
      // The empty first cell of each row fills the 17-pixel column.
      StringBuilder sb = new StringBuilder(
        "<table id='tbBody' width='98%' style='table-layout: fixed'>" +
        "<col width='17'/>" +
        "<col width='40'/>" +
        "<col width='80'/>" +
        "<col width='60'/>" +
        "<col width='70'/>" +
        "<col width='170'/>" +
        "<col width='150'/>" +
        "<col width='90'/>" +
        "<col width='100%'/>" +
        "<col/>");
      
			foreach (ViewPatientAppointments vpAppt in appointmentList)
			{
        // A row is skipped only when the flag is off and the row has a status that is either the
        // system cancelled status or flagged as cancelled. Rows with no status are always shown.
        if (includeCancelAppointments == false
            && vpAppt.AppointmentStatusUid != Guid.Empty
            && (vpAppt.AppointmentStatusUid == SystemGuid.CancelledAppointmentStatusUid 
                || vpAppt.IsCanceledStatus))
          continue;
        sb.Append("<tr valign='top' class='std'>");
				
				sb.Append("<td/>");
				sb.AppendFormat("<td>{0}</td>", vpAppt.StartDateTime.ToString("ddd"));
				// The date links to the page script editAppointment, which receives the
				// appointment uid as a quoted string.
				sb.AppendFormat("<td><a href='#' onclick='editAppointment(\"{0}\")'>{1}</a></td>", vpAppt.AppointmentUid.ToString(), vpAppt.StartDateTime.ToShortDateString());
				sb.AppendFormat("<td>{0}</td>", vpAppt.StartDateTime.ToShortTimeString());
				sb.AppendFormat("<td>{0}</td>", vpAppt.Duration);
				// Names and free text from the view are HTML-encoded before insertion, while
				// formatted dates, times and the duration are written as they are.
				sb.AppendFormat("<td>{0}</td>", System.Web.HttpUtility.HtmlEncode(vpAppt.Calendar));
        sb.AppendFormat("<td>{0}</td>", vpAppt.ProviderUid == Guid.Empty ? "<unknown>" : System.Web.HttpUtility.HtmlEncode(vpAppt.Provider));
        sb.Append("<td>");
        // The status text is wrapped in an openVisit link only when a visit exists, and the
        // matching check below closes the anchor.
        if (vpAppt.VisitUid != Guid.Empty)
          sb.AppendFormat("<a href='#' onclick='openVisit(\"{0}\")' >", vpAppt.VisitUid);
				if (vpAppt.AppointmentStatusUid != Guid.Empty)
				{
				  // The stored value is a packed ARGB integer. For example 0xFFFF8000 gives R 255,
				  // G 128, B 0 and renders as rgb(255,128,0); alpha is dropped.
				  Color? clr = vpAppt.AppointmentStatusColorNull.HasValue ? Color.FromArgb(vpAppt.AppointmentStatusColor) : (Color?)null;
				  if (clr.HasValue)
				  {
				    sb.AppendFormat("<font color=rgb({0},{1},{2})>", clr.Value.R, clr.Value.G, clr.Value.B);
				  }
				  sb.Append(System.Web.HttpUtility.HtmlEncode(vpAppt.AppointmentStatus));
				  if (clr.HasValue)
				  {
				    sb.Append("</font>");
				  }
				}
				else
				{
					sb.Append("N/A");
				}
        if (vpAppt.VisitUid != Guid.Empty)
          sb.Append("</a>");
        sb.Append("</td>");
				sb.Append("<td>");
				if (vpAppt.AppointmentTypeUid != Guid.Empty)
					sb.Append(System.Web.HttpUtility.HtmlEncode(vpAppt.AppointmentType) + ": ");
				sb.Append(System.Web.HttpUtility.HtmlEncode(vpAppt.Reason));
				sb.Append("</td>");
			  
				sb.Append("</tr>");
			}
			
			sb.Append("</table>");
      
      return sb.ToString();
		}

		public string DisplayAppointments()
		{
			try
			{
				// A null start date applies no date bound, so every appointment for the patient is
				// listed.
				return ConvertToHTML(this.GetAppointments(null));
			}
			catch (Exception ex)
			{
        // The error is logged and then rethrown, so the caller still sees the failure.
        logger.Error(ex);
        throw ex;
			}
		}

    public string DisplayFutureAppointments(string appointmentUid)
    {
      Guid appointmentUidToIgnore = Guid.Empty;
      // TryParse leaves Guid.Empty when the text does not parse, and then GetAppointments excludes
      // nothing.
      Guid.TryParse(appointmentUid, out appointmentUidToIgnore);
      // DateTime.Now is local time, so appointments starting at or after the current local moment
      // are listed.
      return ConvertToHTML(this.GetAppointments(DateTime.Now, appointmentUidToIgnore));
    }

    protected void btnShowCancelledAppointments_Click(object sender, EventArgs e)
    {
      using (new PrmCursor(parentForm))
      {
        PrmToolStripButton btnShowCancelled = (PrmToolStripButton) sender;
        // With CheckOnClick set, the button toggles Checked before Click is raised, so this reads
        // the new state.
        includeCancelAppointments = btnShowCancelled.Checked;
        // The choice is saved per workstation and the page is refreshed, so ConvertToHTML runs
        // again with the new flag.
        PrmApplication.ApplicationContext.CurrentUser.SetSetting(SettingType.Workstation, "IncludeCancelledAppointments", includeCancelAppointments, false);
        if (this.parentForm is PrmFormBrowser)
        {
          ((PrmFormBrowser)this.parentForm).RefreshWebPage();
        }
      }
    }
    /// <summary>
    /// Set from the workstation setting in CreateAppointmentsToolStrip and updated by the toolbar
    /// button.
    /// </summary>
    protected bool includeCancelAppointments = false;
     
    #region Old Methods
    public static string CalendarUids(SelectedItemsCollection SelectedCalendars)
    {
      StringBuilder sb = new StringBuilder();
      foreach (SelectedItem item in SelectedCalendars)
      {
        if (sb.Length > 0)
          sb.Append(",");
        // Each uid is quoted and comma-separated; two calendars give 'uid1','uid2'.
        sb.Append("'" + item.GuidKey.ToString() + "'");
      }
      return sb.ToString();
    }
    public static IEntityObjectList<ViewAppointment> GetAppointments(ScheduleViewType ScheduleView, DateTime StartDateTime, DateTime EndDateTime, SelectedItemsCollection SelectedCalendars, ViewAppointmentFactory vaf, bool bSchedulerRequest)
    {
      // With no calendars selected, an empty list is returned and no query runs.
      if (SelectedCalendars.Count == 0)
      {
        return ObjectContext.EntityMapFactory.CreateEntityList<ViewAppointment>();
      }

      // Parameters are name and value pairs. The dates are wrapped in NeoDate, the calendar list
      // is one quoted string, and the local time zone id is sent along.
      object[] parms = new object[] { "@startDate", new NeoDate(StartDateTime), "@endDate", new NeoDate(EndDateTime), "@calendarUids", CalendarUids(SelectedCalendars), "@schedulerRequest", bSchedulerRequest, "@clientTimezone", TimeZoneInfo.Local.Id };
      return vaf.FetchEntityList("LoadAppointments", parms);
    }
    #endregion

    protected static ILog logger = cyviRix.Framework.Util.Logging.MyLogger;
  }
}
