/*
 * Runs an HTML scheduler page hosted in a browser control. It owns the scheduler toolbar, reads
 * the view, date and calendar list from the page URL, fetches appointments, and writes header and
 * column HTML straight into the page DOM. Commands reach the page script through hidden elements:
 * the code sets an element's value and then calls its click(). Data goes back to the script
 * through public methods such as GetAppointments, which return XML. Navigation, view changes,
 * calendar selection and refresh ticks all go through MoveCalendarDT, which runs
 * GetAllAppointments, CreateBody and BuildSchedule in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Web;
using System.Xml;

using mshtml;

using Crownwood.DotNetMagic.Docking;

using Neo;
using Neo.Core;

using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Domain.GeneralList;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.Client.UI.PrmViewGeneralControls.Data;
using cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.Print;

namespace cyviRix.Prm.Client.Web.External.Scheduler
{
	/// <summary>
	/// Handler for one scheduler page. The current view, anchor date and selected calendars must
	/// all be set before CreateBody and BuildSchedule run, because both read them without reloading
	/// anything.
	/// </summary>
	public class Schedule : ExternalHandler
	{
		//Date format for event header: Mon 08/01/2005
		private const string CALENDAR_DATE_FORMAT = "ddd MM/dd/yyyy";
		
		/// <summary>
		/// Element passed to init. The hidden triggers and the scheduleHeader and oDiv elements are
		/// looked up among its direct children by ID.
		/// </summary>
		private IHTMLElement _schedulerBody;
		/// <summary>
		/// Before each click, getDaysAppt loads this element with
		/// "calendarUid;shortDate;columnIndex" or with "error;message".
		/// </summary>
		private IHTMLElement _hiddenXmlTrigger;
		/// <summary>
		/// SetCalendarAttribute loads this element with two hour values separated by ";".
		/// </summary>
		private IHTMLElement _hiddenSetCalendarAttribute;
		/// <summary>
		/// SetSingleCalendar loads this element with
		/// "calendarUid;interval;startMinutes;endMinutes".
		/// </summary>
		private IHTMLElement _hiddenSetSingleCalendar;
		/// <summary>
		/// DrawTime clicks this element as the last step of CreateBody, after the header and shell
		/// have been rewritten.
		/// </summary>
		private IHTMLElement _hiddenDrawTime;  //This element is to work around timing issues where the DHTML script is trying to draw the timeline while the other setup is still in progress.
				
		/// <summary>
		/// Anchor date of the view. Week columns are built by offsetting it by its DayOfWeek
		/// number, so a week always runs Sunday (0) to Saturday (6) around it.
		/// </summary>
		private DateTime _calendarDate = DateTime.Today;
		/// <summary>
		/// Assigned from the calendar find control's SelectedItems by the selection handler, which
		/// first trims that collection to 7 items.
		/// </summary>
		private SelectedItemsCollection _selectedCalendars;

		/// <summary>
		/// Flipped by Toggle24HrView, exposed to the page through Display24HoursView, and used by
		/// SetCalendarHoursImage to choose the icon.
		/// </summary>
		private bool _display24HourView = false;
		private bool _moreAppts = false;  //This flag is for display of 24-hr view icon; it will be set if any appointments do not fit into the office hours view

		/// <summary>
		/// Written to the user's page settings under "View" in Dispose.
		/// </summary>
		protected ScheduleViewType scheduleView = ScheduleViewType.OneDay;

		/// <summary>
		/// Grid interval that SetSingleCalendar sends. CreateBody seeds it to 60 and
		/// InitDisplayTime only ever lowers it, so a calendar interval above 60 still leaves 60.
		/// </summary>
		int displayInterval = 0;

		//Toolbar Controls - Simply grab these controls when available
		private SchedulerToolStrip _schedulerToolBar = null;

		/// <summary>
		/// Set to the current time each time MoveCalendarDT runs.
		/// </summary>
		private DateTime _lastRefreshed = DateTime.Now;
		/// <summary>
		/// Filled by GetAllAppointments and read by GetAppointments. In the all-calendars view it
		/// is sorted by CalendarUid.
		/// </summary>
		private IEntityObjectList<ViewAppointment> _viewAppointmentList;

		//Calendar UIDs of the currently loaded calendars, quoted for the query
		private string m_sCalendarUids;
		/// <summary>
		/// Start minute of the last calendar and date passed to InitDisplayTime. It is not the
		/// minimum across all of them.
		/// </summary>
		private short calendarStartTime;
		/// <summary>
		/// Created once by CreateWaitingListSlider and disposed in Dispose.
		/// </summary>
		private PrmSlider<ControlSliderWaitingList> sliderWaitList;
		/// <summary>
		/// Created once by CreateClipboardSlider and disposed in Dispose.
		/// </summary>
		private PrmSlider<ControlSliderAppointmentClipboard> sliderAppointmentClipboard;
		/// <summary>
		/// Screen position captured on mouse down over the clipboard button. Later positions are
		/// compared with it to tell a click from a drag.
		/// </summary>
		private Point oldMousePos;
		private int pixelDelta = 5; //number of pixels to allow the mouse to move while performing drag and drop


		public Schedule(PrmDOForm parentForm, UserControl parentControl)
			: base(parentForm, parentControl)
		{

			// The refresh timer is only set up when a form browser exists. Each tick calls
			// MoveCalendarDT(0), which refetches and redraws the current date.
			if (FormBrowser != null)
			{
				InitRefreshTimer();
				FormBrowser.RefreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
			}
		}

		private void InitRefreshTimer()
		{
			// The interval comes from RefreshInterval in milliseconds, and the timer is left
			// stopped here.
			this.FormBrowser.RefreshTimer.Interval = RefreshInterval();
			this.FormBrowser.RefreshTimer.Stop();
		}

		public override void Dispose()
		{
			// Stores the current view type before anything is torn down.
			PrmApplication.ApplicationContext.CurrentUser.SetSetting(SettingType.Page, "View", scheduleView, true);

			if (_selectedCalendars != null && _selectedCalendars.Count > 0)
			{
				_selectedCalendars.Clear();
			}

			// The timer belongs to the form browser, so the Tick handler is removed explicitly.
			// Delegate removal matches by target and method, so the new delegate instance unhooks
			// the one added in the constructor.
			if (FormBrowser != null)
			{
				if (FormBrowser.RefreshTimer != null)
				{
					FormBrowser.RefreshTimer.Stop();
					FormBrowser.RefreshTimer.Tick -= new EventHandler(RefreshTimer_Tick);
				}
			}

			if (sliderWaitList != null)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(sliderWaitList.Control.Data);
				sliderWaitList.Dispose();
			}
			if (sliderAppointmentClipboard != null)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(sliderAppointmentClipboard.Control.Data);
				sliderAppointmentClipboard.Dispose();
			}

			// createNewOrGetExistingToolbar may reuse a toolbar already in the panel, so its
			// handlers are detached explicitly. After that, the ListCalendar subscription made by
			// the calendar selection handler is dropped.
			detachSchedulerToolBarEvents();
			PrmApplication.ApplicationContext.ApplicationNotificationFactory.UnSubscribeBusinessObjectUpdated(typeof(ListCalendar), this);

			base.Dispose();
		}

		//This is the start method - This replaces "_schedulerBody = document.all.schedulerBody" with
		// a version that will allow proper querying and value access on the control.  The problem
		// with the approach in the HTML (document.all...) is that the value and children properties
		// are not defined yet when it's called (HTML processed first one line at a time, not the 
		// completed DOM).
		public void init(IHTMLElement SchedulerBody)
		{
			//Generate the tool bar before anything else; it's going to put in the params for the BuildSchedule below
			GenerateToolBar();

			// The four hidden trigger elements must be direct children of this element, carrying
			// these exact IDs.
			_schedulerBody = SchedulerBody;
			//Build non-visible UI elements that JScript will tie into
			_hiddenXmlTrigger = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("hiddenXmlTrigger", null);
			_hiddenSetCalendarAttribute = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("hiddenSetCalendarAttribute", null);
			_hiddenSetSingleCalendar = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("hiddenSetSingleCalendar", null);
			_hiddenDrawTime = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("hiddenDrawTime", null);

			//Disable menu that pops up on right click.
			this.FormBrowser.WebBrowser.EnableCopyContextMenu = false;

			Uri uri = FormBrowser.Url;

			// Uri returned from controller switching is relative, need to resolve it.
			if (this.ParentForm.FormSwitchName != uri.ToString()) // test probably unnecessary - just for robustification.
			{
				// FormSwitchName must hold an absolute URI, because the Uri(string) constructor
				// throws on a relative string.
				uri = new Uri(this.ParentForm.FormSwitchName);
			}

			// Reads the view, date and uid parameters. For example, "?view=Week&uid=g1&uid=g2"
			// requests the week view with two calendars.
			NameValueCollection query = System.Web.HttpUtility.ParseQueryString(uri.Query);

			string[] args = query.GetValues("view");

			// This visibility is overwritten by the selection handler called near the end of init,
			// which shows the button whenever at least one calendar is selected.
			if (args != null && args.Length > 0)
			{
				_schedulerToolBar.PrintScheduleButton.Visible = true;

				// Enum.Parse is case-sensitive here and throws on a name that is not a
				// ScheduleViewType member.
				scheduleView =
					(ScheduleViewType)Enum.Parse(typeof(ScheduleViewType), args[0], false);

			}
			else
			{
				_schedulerToolBar.PrintScheduleButton.Visible = false;
			}

		

			args = query.GetValues("date");

			// TryParse sets _calendarDate to DateTime.MinValue when it fails, so a missing or
			// unparsable date is reset to today.
			if (args == null || args.Length == 0 || !DateTime.TryParse(args[0], out _calendarDate))
			{
				_calendarDate = DateTime.Today;
			}

			_schedulerToolBar.FindDateBox.FindDateBox.DateTimeValue = _calendarDate;


			//Select calendars
			args = query.GetValues("uid");
			// Every uid value must be a Guid string, because new Guid throws on anything else.
			if (args != null)
			{
				Guid[] guids = new System.Guid[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					guids[i] = new Guid(args[i]);
				}
				
				_schedulerToolBar.FindCalendar.FindTextControl.LoadData(guids);
			}


			// Sets the toolbar to match the view. The all-calendars view disables the view buttons
			// instead of pushing one, and date navigation is enabled only for the two week views.
			switch (scheduleView)
			{
				case ScheduleViewType.OneDay:
					_schedulerToolBar.PushViewButton("OneDay");
					_schedulerToolBar.SetDateNavigationButtons(false);
					break;
				case ScheduleViewType.WorkWeek:
					_schedulerToolBar.PushViewButton("WorkWeek");
					_schedulerToolBar.SetDateNavigationButtons(true);
					break;
				case ScheduleViewType.Week:
					_schedulerToolBar.PushViewButton("Week");
					_schedulerToolBar.SetDateNavigationButtons(true);
					break;
				case ScheduleViewType.AllCalendars:
					_schedulerToolBar.ViewButtonEnabled = false;
					break;
			}

			// Called directly with the find control as sender. It applies the selection, which may
			// include the calendars just loaded from uid: it trims to 7, picks the view, loads
			// calendars and draws through MoveCalendarDT.
			_findTextCalendar_SelectionChanged( _schedulerToolBar.FindCalendar.FindTextControl, null);


			//Create the waiting list and appointment clipboard sliders
			CreateWaitingListSlider(this.FormBrowser.WebBrowser);
			// Both sliders are created only after the first draw. Each Create method returns early
			// if its slider already exists.
			CreateClipboardSlider(this.FormBrowser.WebBrowser);
		}

		public void GetAllAppointments()
		{
			DateTime startDate;
			DateTime endDate;

			// The fetch range comes from the toolbar date box and the view type, not directly from
			// _calendarDate.
			GetDisplayStartEndDates(out startDate, out endDate);

			//Get appointments, using text query for filtered list:

			if (scheduleView == ScheduleViewType.AllCalendars)
			{
				_viewAppointmentList = Appointments.GetAppointments(scheduleView, startDate, endDate, _selectedCalendars, viewAppointmentFactory, true);
				// Sorting by CalendarUid keeps each calendar's appointments in one contiguous run,
				// which GetAppointments relies on to stop early.
				_viewAppointmentList.Sort("CalendarUid");
			}
			else
			{
				// The single-calendar views query only the toolbar's selected calendar, wrapped in
				// a one-item collection.
				SelectedItemsCollection coll = new SelectedItemsCollection();
				SelectedItem item = new SelectedItem();
				item.GuidKey = this._schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid;
				coll.Add(item);
				_viewAppointmentList = Appointments.GetAppointments(scheduleView, startDate, endDate, coll, viewAppointmentFactory, true);
			}
		}
			

		// This method provides translation between the business object model and the XML model expected in JScript.
		public string GetAppointments(String CalendarUid, String Date)
		{
			// Builds a root element carrying calendarUid and date attributes, adds one "aps" child
			// per matching appointment, and returns the serialized XML. The arguments arrive as
			// the strings getDaysAppt posts.
			XmlDocument xd = new XmlDocument();
			xd.LoadXml("<root/>");
			XmlElement rootElement = xd.DocumentElement;
			
			rootElement.SetAttribute("calendarUid", CalendarUid);
			rootElement.SetAttribute("date", Date);

			// Only the first contiguous run of matches is returned. For example, appointments
			// dated D1, D1, D2, D1 queried with D1 yield the first two; the loop breaks at D2.
			bool bStartPop = false;//this boolean tells removes the outer loop when the populating has been started and ends
			if (scheduleView == ScheduleViewType.AllCalendars)
			{
				//Loop thru the list and populate the appointments of the given calendar;
				// Since the list is sorted by Calendar UID, the XML model functions will stay in sync
				foreach (ViewAppointment va in _viewAppointmentList)
				{
					// Guid.ToString() gives the lowercase hyphenated form, so CalendarUid must
					// arrive in that same form to match.
					if(CalendarUid == va.CalendarUid.ToString())
					{
						bStartPop = true;
						//Create and populate apptc element
						XmlElement apptElement = xd.CreateElement("aps");//"apts" to other functions.
						rootElement.AppendChild(apptElement);
						this.PopulateApptElement(va, apptElement);
					}
					else if (bStartPop == true) // CalendarUID is not found in list anymore; quit poppulating
					{
						break;
					}
					
				}
			}
			else
			{
				foreach (ViewAppointment va in _viewAppointmentList)
				{
					// Both sides use the "d" short-date format of the current culture, the same
					// format getDaysAppt posts.
					if (va.StartDateTime.ToString("d") == Date)
					{
						bStartPop = true;
						//Create and populate apptc element
						XmlElement apptElement = xd.CreateElement("aps");//"apts" to other functions.
						rootElement.AppendChild(apptElement);
						this.PopulateApptElement(va, apptElement);
					}
					else if (bStartPop == true) // Date is not found in list anymore; quit poppulating
					{
						break;
					}
				}
			}



			return xd.OuterXml;
		}

		/// <summary>
		/// Writes one appointment as attributes plus CDATA children. Optional database fields that
		/// are DBNull leave their attribute out entirely, and boolean flags are written as "1" for
		/// true and "" for false.
		/// </summary>
		private void PopulateApptElement(ViewAppointment va, XmlElement xmlElem)
		{
			xmlElem.SetAttribute("apptUid", va.AppointmentUid.ToString());
			// The "s" format gives local time as yyyy-MM-ddTHH:mm:ss with no zone offset.
			xmlElem.SetAttribute("startDT", va.StartDateTime.ToString("s"));
			xmlElem.SetAttribute("endDT", va.EndDateTime.ToString("s"));
			xmlElem.SetAttribute("phone", va.PhoneNumber);
			
			if (va.AllowCheckout)
			{
				xmlElem.SetAttribute("checkout", "1");
			}
			
			if (!va.IsDBNullValue("PatientUid"))
				xmlElem.SetAttribute("personUid", va.PatientUid.ToString());
			
			//Convert appt type (enum) to name string and put it in scheduleType;
			xmlElem.SetAttribute("scheduleType", va.ScheduleType.ToString());
			
			// An empty account Guid is written as "", not as a string of zeros.
			xmlElem.SetAttribute("accountUid", (va.AccountUid == Guid.Empty ? "" : va.AccountUid.ToString()));
			
			if (!va.IsDBNullValue("AppointmentTypeUid"))
				xmlElem.SetAttribute("apptTypeUid", va.AppointmentTypeUid.ToString());

			xmlElem.AppendChild(XmlHelper.CreateCDataNode(xmlElem.OwnerDocument, "reason", va.Reason));

			// FullName is 'DBNull' for an appointment that has no patient associated, and an error 
			// is thrown while constructing the array and the page doesn't fully paint.
			if (!va.IsDBNullValue("FullName"))
				xmlElem.AppendChild(XmlHelper.CreateCDataNode(xmlElem.OwnerDocument, "caption", va.FullName));
			
			//For now we'll tolerate a null status.
			xmlElem.AppendChild(XmlHelper.CreateCDataNode(xmlElem.OwnerDocument, "status", va.AppointmentStatus.Name));
			
			xmlElem.AppendChild(XmlHelper.CreateCDataNode(xmlElem.OwnerDocument, "statusColor", va.AppointmentStatus.Color.ToString()));
			
			if (!va.IsDBNullValue("CallConfirmStatusUid"))
				xmlElem.SetAttribute("callConfirm", va.CallConfirmStatus.Val);
			
			
			// Reminder - not tracking any reminders to the patient at this time... So don't fill this in.
			xmlElem.SetAttribute("reminder", "");

			// Balance 
			xmlElem.SetAttribute("hasArpBalance", va.HasArpBalance ? "1" : "");

			// Collection
			xmlElem.SetAttribute("collectionStatusUid", va.CollectionStatusUid.ToString());
			xmlElem.SetAttribute("collectionStatusName", va.CollectionStatusName);
			xmlElem.SetAttribute("collectionAlerted", va.CollectionAlerted ? "1" : "");

			// Arrival
			xmlElem.SetAttribute("copay", "");

			//Eligibility
			if (va.EligibilityStatusNull != null)
			{
				// An eligibility status that is null still produces the attribute, with an empty
				// value.
				xmlElem.SetAttribute("eligibilityStatus", va.EligibilityStatus.ToString());
			}
			else
			{
				xmlElem.SetAttribute("eligibilityStatus", "");
			}

			// Check in Worker Comp
			if (!va.IsDBNullValue("OtherPayerTypeCode"))
				xmlElem.SetAttribute("OtherPayerTypeCode", va.OtherPayerTypeCode);

			if (!va.IsDBNullValue("PlanMemberID"))
				xmlElem.SetAttribute("PlanMemberID", va.PlanMemberID);

			if (!va.IsDBNullValue("eligibilitySubscriberID"))
				xmlElem.SetAttribute("eligibilitySubscriberID", va.eligibilitySubscriberID);

		}


		/// <summary>
		/// Widens a running display window with one calendar on one date. The ref arguments hold
		/// the earliest start minute, latest end minute, earliest start hour and latest end hour
		/// seen so far, and displayInterval keeps the smallest interval.
		/// </summary>
		private void InitDisplayTime(ListCalendar calendar, DateTime date, ref short shCalendarStartTime, ref short shCalendarEndTime, ref int iStartHr, ref int iEndHr)
		{
			//Set shell display timing for screen
			short calStartTime = calendar.CalendarUtilities.GetStartTime(date);
			short calEndTime = calendar.CalendarUtilities.GetEndTime(date);
			short interval = calendar.CalendarUtilities.GetDisplayInterval(date);			
			calendarStartTime = calStartTime;//For use in ScheduleCellHost.Draw()
			
			//convert minutes to hours - Can we really round up to cover that hour?  yes...
			int calStartHr = (int)Math.Floor((decimal)calStartTime / 60);
			int calEndHr = (int)Math.Ceiling((decimal)calEndTime / 60);
			int intInterval = (int)interval;
			
			//Now pump it thru the two additional filters;
			shCalendarStartTime = (calStartTime < shCalendarStartTime) ? calStartTime : shCalendarStartTime;
			shCalendarEndTime = (calEndTime > shCalendarEndTime) ? calEndTime : shCalendarEndTime;
			iStartHr = (calStartHr < iStartHr) ? calStartHr : iStartHr;
			iEndHr = (calEndHr > iEndHr) ? calEndHr : iEndHr;
			displayInterval =  (intInterval < displayInterval) ? intInterval : displayInterval;
		}

		public void CreateBody()
		{
			// Each seed is the extreme opposite of a real value (start 1440 minutes or hour 24,
			// end 0), so the first InitDisplayTime call always replaces it.
			short shCalendarStartTime = 1440;
			short shCalendarEndTime = 0;
			int iStartHr = 24;
			int iEndHr = 0;

			displayInterval = 60;

			//Calendar has not been selected yet
			if( _selectedCalendars == null || _selectedCalendars.Count == 0)
				return;

			ListCalendarFactory lcFactory = this.listCalendarFactory;
			
			// All-calendars view: up to 7 calendars are measured for the anchor date alone, and no
			// minute range or interval is sent.
			if (scheduleView == ScheduleViewType.AllCalendars)
			{
				//  This is where provider calendars need to be considered.
				for (int i=0; i < _selectedCalendars.Count && i < 7; i++)
				{
					ListCalendar selectedCalendar = lcFactory.FindObject(this._selectedCalendars.Item(i).GuidKey);
					
					InitDisplayTime(selectedCalendar, this._calendarDate, ref shCalendarStartTime, ref shCalendarEndTime, ref iStartHr, ref iEndHr);
				}

				//Okay, Send back the hour range and reset view button state
				SetCalendarAttribute(iEndHr.ToString(), iStartHr.ToString());
				// Forces the one-day button to appear pushed and disables the view buttons while
				// several calendars are shown side by side.
				_schedulerToolBar.PushViewButton("OneDay");
				_schedulerToolBar.ViewButtonEnabled = false;
			}
			else
			{
				ListCalendar selectedCalendar = lcFactory.FindObject(this._selectedCalendars.Item(0).GuidKey);
				// Day offsets use DayOfWeek numbers, so the loops below cover the
				// Sunday-to-Saturday week containing the anchor date.
				int selectedDayOfWeek = (int) this._calendarDate.DayOfWeek;
				
				if (scheduleView == ScheduleViewType.OneDay)
				{
					InitDisplayTime(selectedCalendar, this._calendarDate, ref shCalendarStartTime, ref shCalendarEndTime, ref iStartHr, ref iEndHr);;
				}
				else if(scheduleView == ScheduleViewType.WorkWeek)
				{
					// Only days on which the calendar is open contribute to the window, which
					// keeps closed days from widening the hours.
					for (int i=0; i < 7; i++)
					{
						DateTime currentDateInWeek = this._calendarDate.AddDays(i - selectedDayOfWeek);
						if(selectedCalendar.CalendarUtilities.IsOpen(currentDateInWeek))
						{
							InitDisplayTime(selectedCalendar, currentDateInWeek, ref shCalendarStartTime, ref shCalendarEndTime, ref iStartHr, ref iEndHr);
						}
					}
				}
				else
				{
					for (int i=0; i < 7; i++)
					{
						DateTime currentDateInWeek = this._calendarDate.AddDays(i - selectedDayOfWeek);
						if (selectedCalendar.CalendarUtilities.IsOpen(currentDateInWeek))
						{
							InitDisplayTime(selectedCalendar, currentDateInWeek, ref shCalendarStartTime, ref shCalendarEndTime, ref iStartHr, ref iEndHr);
						}
					}
				}
				// SetSingleCalendar also re-enables the view buttons that the all-calendars branch
				// disabled.
				SetSingleCalendar(shCalendarStartTime.ToString(), shCalendarEndTime.ToString());
				SetCalendarAttribute(iEndHr.ToString(), iStartHr.ToString());			
			}

			//Generate the header
			GenerateScheduleHeader();
			
			//Generate shell
			GenerateScheduleShell();

			// Runs last so the page script draws the time column into the freshly written
			// scheduleTime div.
			DrawTime();
		}

		private bool ShowProviderName(ListCalendar c)
		{
			// In the all-calendars view, names are shown if any selected calendar asks for them.
			// Otherwise the given calendar's own flag decides.
			if (scheduleView == ScheduleViewType.AllCalendars)
			{
				ListCalendarFactory lcFactory = this.listCalendarFactory;
				
				foreach (SelectedItem item in _selectedCalendars)
				{
					ListCalendar sc = lcFactory.FindObject(item.GuidKey);
			
					if (sc.DisplayProviderName)
						return true;
				}
			}
			return c.DisplayProviderName;
		}

		private string GetProviderName(string sPrefix, ListCalendar c, DateTime dt)
		{
			// Returns "" when the calendar has no provider for that date. Otherwise it returns the
			// prefix plus the provider's HTML-encoded full name, loaded with Refresh rules.
			Guid guid = c.CalendarUtilities.GetProviderUid(dt);

			if (guid == Guid.Empty)
				return String.Empty;

			Person p = c.Context.GetObjectFromTable<Person>(guid, ObjectContext.LoadRules.Refresh);

			return sPrefix + HttpUtility.HtmlEncode(p.FullName);
		}

		public void GenerateScheduleHeader()
		{
			//This is header generation logic, to be repeated as needed by any change of appointment data.

			if (_selectedCalendars == null || _selectedCalendars.Count == 0)
				return;

			ListCalendarFactory lcFactory = this.listCalendarFactory;
			// The first selected calendar decides provider-name display and supplies the provider
			// names in the single-calendar views.
			ListCalendar mainCalendar = lcFactory.FindObject(this._selectedCalendars.Item(0).GuidKey);

			//If enough space is available display provider name(s)
			bool providerNames = ShowProviderName(mainCalendar);
			// In the all-calendars view, the column for this calendar is marked selected and gets
			// no click handler.
			Guid mainCalendarUid = _schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid;

			//First part of calendar table header.
			StringBuilder strHTML = new StringBuilder("<TABLE ID=\"scheduleHeader\" cellpadding=\"0\" cellspacing=\"1\" STYLE=\"table-layout:fixed; cursor: hand;\">");

            // The taller row leaves room for a provider name on a second line under each date. In
            // the one-day view the name shares the date's line, so the short row is used.
            if (providerNames && scheduleView != ScheduleViewType.OneDay)
                strHTML.Append("<TR HEIGHT=\"42\" ALIGN=\"CENTER\">");
            else
                strHTML.Append("<TR HEIGHT=\"26\" ALIGN=\"CENTER\">");

            // The hours-toggle icon cell. Its img must keep the ID calHrsImg and stay in the first
            // cell, because SetCalendarHoursImage finds it by position and name.
            strHTML.Append("<TD WIDTH=\"41\"/><img id=\"calHrsImg\" class=\"handCursor\" onclick=\"oSchedule.bDisplay24Hours = !oSchedule.bDisplay24Hours; cyviRix.Schedule.Toggle24HrView();\" width=\"23\" height=\"23\"/></TD>");
            int dayOfWeek = (int) this._calendarDate.DayOfWeek;
			
			switch (scheduleView)
			{
				case ScheduleViewType.OneDay:
					strHTML.Append("<TD CLASS=\"small daySelected\">" + this._calendarDate.ToString(CALENDAR_DATE_FORMAT));
					if (providerNames)
						strHTML.Append(GetProviderName(" - ", mainCalendar, this._calendarDate));
					strHTML.Append("</TD>");	
					break;
				case ScheduleViewType.WorkWeek:
                    ListCalendar openCal = this.listCalendarFactory.FindObject(_schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid);
                    for (int i = 0; i < 7; i++)
                    {
                        DateTime currentDateInWeek = this._calendarDate.AddDays(i - dayOfWeek);
                        if (openCal.CalendarUtilities.IsOpen(currentDateInWeek))
                        {
                            // The anchor day's column gets daySelected and no click handler. Other
                            // days call ChangeScheduleHeaderDate with their short date. For
                            // example, with a Wednesday anchor (3), column 3 is selected and
                            // column 1 links to that Monday.
                            strHTML.Append("<TD CLASS=\"small" + (dayOfWeek==i?" daySelected\">":"\" onclick=\"cyviRix.Schedule.ChangeScheduleHeaderDate('" + currentDateInWeek.ToString("d") + "');\">") + currentDateInWeek.ToString(CALENDAR_DATE_FORMAT));
                            if (providerNames)
                            {
                                strHTML.Append(GetProviderName("<br/>", mainCalendar, currentDateInWeek));
                            }
                            strHTML.Append("</TD>");
                        }
                    }
					break;
				case ScheduleViewType.Week:
					for (int i=0; i < 7; i++)
					{
						DateTime currentDateInWeek = this._calendarDate.AddDays(i - dayOfWeek);
						strHTML.Append("<TD CLASS=\"small" + (dayOfWeek==i?" daySelected\">":"\" onclick=\"cyviRix.Schedule.ChangeScheduleHeaderDate('" + currentDateInWeek.ToString("d") + "');\">") + currentDateInWeek.ToString(CALENDAR_DATE_FORMAT));						
						if (providerNames)
						{
							strHTML.Append(GetProviderName("<br/>", mainCalendar, currentDateInWeek));	
						}
						strHTML.Append("</TD>");
					}
					break;
				case ScheduleViewType.AllCalendars:					
					// One column per selected calendar, capped at 7. Each column shows the encoded
					// calendar name and, when the calendar has one, its time zone in red.
					for (int i = 0; i < this._selectedCalendars.Count && i < 7; i++)
					{
						ListCalendar selectedCalendar = lcFactory.FindObject(_selectedCalendars.Item(i).GuidKey);
						string calendarName = HttpUtility.HtmlEncode(selectedCalendar.Name);
						strHTML.Append("<TD title=\"" + calendarName + "\" NOWRAP=\"true\" CLASS=\"small" + (selectedCalendar.CalendarUid==mainCalendarUid?" daySelected\">":"\" onclick=\"cyviRix.Schedule.ChangeScheduleHeaderCalendar('" + selectedCalendar.CalendarUid.ToString() + "');\">")  + calendarName);
						if (!string.IsNullOrEmpty(selectedCalendar.TimeZone))
						{
							strHTML.AppendFormat("<br/><span style=\"color:red\">{0}</span>", HttpUtility.HtmlEncode(selectedCalendar.TimeZone));

						}

						if (providerNames)
						{
							strHTML.Append(GetProviderName("<br/>", selectedCalendar, this._calendarDate));	
						}
						strHTML.Append("</TD>");
					}
					break;
			}
			strHTML.Append("<TD WIDTH=\"15\">&nbsp;</TD></TR></TABLE>");
			
			//Get the table, rewrite its html
			IHTMLElement scheduleHeader = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("scheduleHeader", null);
			
			// Replaces the whole table. The new markup keeps the ID scheduleHeader, so later calls
			// to this method and to SetCalendarHoursImage still find it.
			scheduleHeader.outerHTML = strHTML.ToString();			
		}
		//Made a single value a non-argument value
		public void SetCalendarHoursImage()
		{
			//Set the image up to match the state (in case it changes as the user drags calendar
			IHTMLImgElement calHrsImg = null;
			// Walks the first child at each of three levels below the header table, then takes
			// calHrsImg by name. This depends on the markup written by GenerateScheduleHeader.
			IHTMLElement scheduleHeader = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("scheduleHeader", null);
			IHTMLElement firstChild = (IHTMLElement)((IHTMLElementCollection)scheduleHeader.children).item(null, 0);
			IHTMLElement secondChild = (IHTMLElement)((IHTMLElementCollection)firstChild.children).item(null, 0);
			IHTMLElement thirdChild = (IHTMLElement)((IHTMLElementCollection)secondChild.children).item(null, 0);
			calHrsImg = (IHTMLImgElement)((IHTMLElementCollection)thirdChild.children).item("calHrsImg", null);
			if(calHrsImg != null)
			{
				if(_display24HourView)
				{
					// In the 24-hour view the icon offers to go back to office hours. Otherwise
					// the "more" icon appears only when IsMoreAppts was raised during the last
					// BuildSchedule.
					calHrsImg.src = "..\\images\\officeHr.gif";
					calHrsImg.alt = "Show Office Hours View";
				}
				else
				{
					if (_moreAppts)
					{
						calHrsImg.src = "..\\images\\24hrMore.gif";
						calHrsImg.alt = "Show 24 Hours View\n(some appointments are outside of the display hours)";
					}
					else
					{
						calHrsImg.src = "../Prm.Client/cyviRix.Prm.Client.Web.PageHandlers.EmbeddedResource.aspx?FileName=../images/24hr.gif";
						calHrsImg.alt = "Show 24 Hours View";
					}
				}
			}
		}

		//This is shell generation logic to be repeated everytime the user scrolls the calendar around to a different range
		public void GenerateScheduleShell()
		{
			
			// Column IDs written here must match the column indexes BuildSchedule sends through
			// getDaysAppt, so the page script can place each day's appointments.
			StringBuilder strHTML = new StringBuilder("<TABLE ID=\"scheduleShell\" cellpadding=\"0\" cellspacing=\"1\" STYLE=\"table-layout:fixed\">");
			strHTML.Append("<TR valign=\"top\"><TD WIDTH=\"40\"><DIV ID=\"scheduleTime\"></DIV></TD>");
			int dayOfWeek = (int) this._calendarDate.DayOfWeek;
			switch (scheduleView)
			{
				case ScheduleViewType.OneDay:
					// The one-day column is named by the anchor date's DayOfWeek number, for
					// example scheduleDay2 on a Tuesday. BuildSchedule sends that same number.
					strHTML.Append("<TD><DIV ID=\"scheduleDay" + ((int) this._calendarDate.DayOfWeek).ToString() + "\"></DIV></TD>");
					break;
				case ScheduleViewType.WorkWeek:
                    ListCalendar openCal = listCalendarFactory.FindObject(_schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid);
                    for (int i = 0; i < 7; i++)
                    {
                        DateTime currentDateInWeek = this._calendarDate.AddDays(i - dayOfWeek);
                        // Closed days get no column, but open days keep their weekday index. A
                        // Monday-to-Friday calendar therefore yields scheduleDay1 through
                        // scheduleDay5.
                        if (openCal.CalendarUtilities.IsOpen(currentDateInWeek))
                        {
                            strHTML.Append("<TD STYLE=\"borderCyviRixBlueLeft borderCyviRixBlueRight\"><TABLE ID=\"scheduleDay" + i.ToString() + "\" STYLE=\"table-layout:fixed\"></TABLE></TD>");
                        }
                    }
					break;
				case ScheduleViewType.Week:
					for (int i=0; i < 7; i++)
					{
						strHTML.Append("<TD STYLE=\"borderCyviRixBlueLeft borderCyviRixBlueRight\"><TABLE ID=\"scheduleDay" + i.ToString() + "\" STYLE=\"table-layout:fixed\"></TABLE></TD>");
					}
					break;
				case ScheduleViewType.AllCalendars:
					
					// In the all-calendars view, columns are numbered by selection position, from
					// 0 to count minus 1.
					for (int i=0; i < this._selectedCalendars.Count; i++)
					{
						strHTML.Append("<TD STYLE=\"borderCyviRixBlueLeft borderCyviRixBlueRight\"><TABLE ID=\"scheduleDay" + i.ToString() + "\" STYLE=\"table-layout:fixed\"></TABLE></TD>");
					}										
					break;
				default:
					break;
			}

			strHTML.Append("</TR></TABLE>");

			IHTMLElement oDiv = (IHTMLElement)((IHTMLElementCollection)_schedulerBody.children).item("oDiv", null);
			IHTMLElement scheduleShell = (IHTMLElement)((IHTMLElementCollection)oDiv.children).item("scheduleShell", null);
			// The shell sits inside the oDiv child and is replaced whole, keeping its
			// scheduleShell ID for the next rebuild.
			scheduleShell.outerHTML = strHTML.ToString();
		}

		private void getDaysAppt(Guid calendarGuid, DateTime date, string sDayOfWeek)
		{
			((IHTMLInputButtonElement)_hiddenXmlTrigger).value = calendarGuid.ToString() + ";" + date.ToString("d") + ";" + sDayOfWeek;
			_hiddenXmlTrigger.click();
		}

		private void getDaysAppt(Exception e)
		{
			((IHTMLInputButtonElement)_hiddenXmlTrigger).value = "error;" + e.Message;
			_hiddenXmlTrigger.click();
		}

		private void SetCalendarAttribute(string sStartHr, string sEndHr)
		{
			((IHTMLInputButtonElement)_hiddenSetCalendarAttribute).value = sStartHr + ";" + sEndHr;
			_hiddenSetCalendarAttribute.click();
		}

		private void SetSingleCalendar(String sCalendarStartTime, String sCalendarEndTime)
		{
			((IHTMLInputButtonElement)_hiddenSetSingleCalendar).value = _schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid.ToString() + ";" + this.displayInterval.ToString() + ";" + sCalendarStartTime + ";" + sCalendarEndTime;
			_hiddenSetSingleCalendar.click();
			_schedulerToolBar.ViewButtonEnabled = true;
		}

		private void DrawTime()
		{
			_hiddenDrawTime.click();
		}

		//Requests the appointments of every displayed day or calendar from the page script
		public void BuildSchedule()
		{
			// Cleared before any requests go out, so IsMoreAppts can latch it again during this
			// pass. SetCalendarHoursImage runs last to reflect the result.
			_moreAppts = false;
			int dayOfWeek = (int)this._calendarDate.DayOfWeek;
			Guid calendarUid = _schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid;

			switch (scheduleView)
			{	
				case ScheduleViewType.OneDay:
					getDaysAppt(calendarUid, this._calendarDate, dayOfWeek.ToString());
					break;
				// Requests only the days on which the calendar is open, using weekday indexes that
				// match the shell's column IDs.
				case ScheduleViewType.WorkWeek:
				{
					ListCalendar openCal = listCalendarFactory.FindObject(calendarUid);
					for (int i = 0; i < 7; i++)
					{
						DateTime currentDateInWeek = this._calendarDate.AddDays(i - dayOfWeek);
						if(openCal.CalendarUtilities.IsOpen(currentDateInWeek))
							getDaysAppt(calendarUid, currentDateInWeek, i.ToString());
					}					
					break;
				}
				case ScheduleViewType.Week:
					for (int i = 0; i < 7; i++)
					{
						getDaysAppt(calendarUid, this._calendarDate.AddDays(i - dayOfWeek), i.ToString());
					}
					break;
				case ScheduleViewType.AllCalendars:	

					ListCalendarFactory lcFactory = this.listCalendarFactory;

					// Column index i matches the scheduleDay IDs that GenerateScheduleShell
					// numbers by selection position.
					for (int i = 0; i < _selectedCalendars.Count && i < 7; i++)
					{
						ListCalendar selectedCalendar = lcFactory.FindObject(_selectedCalendars.Item(i).GuidKey);
						getDaysAppt(selectedCalendar.CalendarUid, this._calendarDate, i.ToString());
					}
					break;
			}

			SetCalendarHoursImage();
		}

		/*
		 * Takes a SelectedItemsCollection 
		 */
		private bool SameGuidCollection(SelectedItemsCollection sic, ArrayList arrList)
		{
			// Order is ignored, and duplicates are not counted separately. For example, {A, A}
			// against {A, B} returns true.
			if (sic.Count != arrList.Count)
				return false;
			foreach (SelectedItem item in sic)
			{
				if (!arrList.Contains(item.GuidKey))
					return false;
			}
			return true;
		}

		#region Function for initializing and updating the scheduler. 

		protected void GetDisplayStartEndDates(out DateTime startDate, out DateTime endDate)
		{
			// Starts from the date box value at midnight rather than from _calendarDate.
			startDate = this._schedulerToolBar.FindDateBox.FindDateBox.DateTimeValue.Date;
			if (scheduleView == ScheduleViewType.Week)
			{
				// Steps back to Sunday and ends one millisecond before the next Sunday. For
				// example, a Wednesday moves back 3 days, and the range ends on Saturday at
				// 23:59:59.999.
				startDate = startDate.AddDays(-(int)startDate.DayOfWeek);
				endDate = startDate.AddDays(7).AddMilliseconds(-1);
			}
			else if (scheduleView == ScheduleViewType.WorkWeek)
			{
				// Finds the first and last open days of the anchor's week and covers them from the
				// first day's midnight to the last day's 23:59:59.999.
				bool isFirstDate = false;
				endDate = startDate;
				int dayOfWeek = (int)this._calendarDate.DayOfWeek;
				ListCalendar oCal = this.listCalendarFactory.FindObject(this._schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid);
				if (oCal != null)
				{
					for (int i = 0; i < 7; i++)
					{
						var dt = this._calendarDate.AddDays(i - dayOfWeek);
						if (oCal.CalendarUtilities.IsOpen(dt))
						{
							if (!isFirstDate)
							{
								startDate = dt;
								isFirstDate = true;
							}

							endDate = dt;
						}
					}
				}
				// When no day is open or the calendar is not found, both ends are the date box
				// date at midnight, giving a zero-length range.
				if (!isFirstDate)
				{
					endDate = startDate;
					return;
				}
				endDate = endDate.AddDays(1).AddMilliseconds(-1);
			}
			else
			{
				endDate = startDate.AddDays(1).AddMilliseconds(-1);
			}
		}		
		#endregion

		#region Calendar movement event handlers
		//This function is called whenever the calendar is moved
		public void MoveCalendarDT(float days)
		{
			try
			{
				// Everything after the date shift runs inside the try, so any failure is reported
				// to the page through getDaysAppt(e) instead of escaping the handler.
				_lastRefreshed = DateTime.Now;

				//Take selected date and pump it, if need be into next day and reset startDate for next day too.
				_calendarDate = _calendarDate.AddDays(days);
				//Exit if schedule view is initalizing, before controls are created
				if (_schedulerToolBar.FindDateBox.FindDateBox == null)
					return;

				//Set the friendly application parent form name/title bar to the selected date
				resetFormSwitchName();
				// Also updates the parent form's switch name URL through resetFormSwitchName, so
				// it reflects the new date.
				_schedulerToolBar.FindDateBox.FindDateBox.DateTimeValue = this._calendarDate;

				// The order matters: appointments are fetched first, then the body resets hours
				// and rewrites the header and shell, and only then are days requested from the
				// page.
				GetAllAppointments();
				CreateBody();
				
				BuildSchedule();

			}
			catch(Exception e)
			{
				getDaysAppt(e);
			}
		}

		//This function is called when a header date is clicked
		public void ChangeScheduleHeaderDate(string date)
		{
			// Parses the short date the header cell embeds and only regenerates the header.
			// Appointments are not refetched until the next MoveCalendarDT.
			_calendarDate = DateTime.Parse(date);
			_schedulerToolBar.FindDateBox.Text = date;
			GenerateScheduleHeader();
		}

		//This function is called when a header calendar is clicked
		public void ChangeScheduleHeaderCalendar(string calendarUid)
		{
			// Stores the clicked calendar as the user's calendar and regenerates only the header.
			PrmApplication.ApplicationContext.CurrentUser.CalendarUid = new Guid(calendarUid);
			GenerateScheduleHeader();
		}
		#endregion

		public void Toggle24HrView()
		{
			// Redraws from the already fetched _viewAppointmentList, without refetching
			// appointments.
			_display24HourView = !_display24HourView;

			CreateBody();
			BuildSchedule();
		}

		private ViewAppointmentFactory viewAppointmentFactory
		{
			// Each access creates a new factory over the shared objectContext.
			get{ return new ViewAppointmentFactory(this.objectContext); }
		}
		private ListAppointmentStatusFactory listAppointmentStatusFactory
		{
			get{ return new ListAppointmentStatusFactory(this.objectContext); }
		}
		private ListCalendarFactory listCalendarFactory
		{
			get{ return new ListCalendarFactory(this.objectContext); }
		}

		public string CalendarUid
		{
			get
			{
				// Prefers the first calendar selected in the toolbar and falls back to the user's
				// stored calendar when none is selected.
				if (_schedulerToolBar.FindCalendar.FindTextControl.SelectedGuids.Length > 0)
					return _schedulerToolBar.FindCalendar.FindTextControl.SelectedGuids[0].ToString();
				return PrmApplication.ApplicationContext.CurrentUser.CalendarUid.ToString();
			}
			set{PrmApplication.ApplicationContext.CurrentUser.CalendarUid = new Guid(value);}
		}

		public string CalendarDate
		{
			// Short date in the current culture. The setter parses with the same culture.
			get{return this._calendarDate.ToString("d");}
			set{this._calendarDate = DateTime.Parse(value);}
		}

		public string DayOfWeek
		{
			// Returns the enum name, such as "Monday", unlike the numeric column indexes used in
			// element IDs.
			get{return this._calendarDate.DayOfWeek.ToString();}
		}

		public int DisplayInterval
		{
			get {return displayInterval;}
			set {displayInterval = value;}
		}

		//This accessor is for the settings that are needed only by scheduler and particularly by ScheduleGenerator.ScheduleEvent.
		public bool Display24HoursView
		{
			get{return _display24HourView;}
		}

		public bool IsMoreAppts
		{
			get { return _moreAppts; }
			// Latches true. For example, setting true and then false leaves it true until
			// BuildSchedule clears the field at its start.
			set { _moreAppts = (_moreAppts ? _moreAppts : value); }  //Only want to be positive, no negation allowed
		}

		//This accessor is for the settings that are needed only by scheduler and particularly by ScheduleGenerator.ScheduleEvent.
		public bool DefaultColorScheme
		{
			// Always false.
			get{return false;}
		}

		public int CalendarStartTime
		{
			get{return calendarStartTime;}
		}

		private void GenerateToolBar()
		{	
			// Must run before anything in init reads _schedulerToolBar.
			createNewOrGetExistingToolbar();
		
			attachSchedulerToolBarEvents();
		}

		#region ToolBar Methods
			
		//Setup Event Handlers for toolbar buttons
		private void attachSchedulerToolBarEvents()
		{
			// The toolbar may be shared, so detachSchedulerToolBarEvents must remove every handler
			// added here.
			if (_schedulerToolBar != null)
			{

				//Day buttons
				_schedulerToolBar.PreviousDayButton.Click += new System.EventHandler(PreviousDayButton_Click);
				_schedulerToolBar.NextDayButton.Click += new System.EventHandler(NextDayButton_Click);


				//View buttons
				_schedulerToolBar.OneDayViewButton.Click += new System.EventHandler(OneDayViewButton_Click);
				_schedulerToolBar.WorkWeekViewButton.Click += new System.EventHandler(WorkWeekViewButton_Click);
				_schedulerToolBar.WeekViewButton.Click += new System.EventHandler(WeekViewButton_Click);


				//DateBox button
				_schedulerToolBar.FindDateBox.FindDateBox.SelectionChanged += new EventHandler(_findDateCalendar_SelectionChanged);

				//Calendar List Textbox
				_schedulerToolBar.FindCalendar.FindTextControl.SelectionChanged += new EventHandler(_findTextCalendar_SelectionChanged);

				_schedulerToolBar.WaitingListButton.Click += new EventHandler(WaitingListButton_Click);
				_schedulerToolBar.PrintScheduleButton.Click += new System.EventHandler(PrintScheduleButton_Click);

				_schedulerToolBar.AppointmentClipboardButton.MouseDown += new System.Windows.Forms.MouseEventHandler(AppointmentClipboardButton_MouseDown);
				_schedulerToolBar.AppointmentClipboardButton.MouseMove += new System.Windows.Forms.MouseEventHandler(AppointmentClipboardButton_MouseMove);
				_schedulerToolBar.AppointmentClipboardButton.MouseUp += new System.Windows.Forms.MouseEventHandler(AppointmentClipboardButton_MouseUp);
				_schedulerToolBar.AppointmentClipboardButton.DragEnter += new System.Windows.Forms.DragEventHandler(AppointmentClipboardButton_DragEnter);
				_schedulerToolBar.AppointmentClipboardButton.DragOver += new System.Windows.Forms.DragEventHandler(AppointmentClipboardButton_DragOver);
				_schedulerToolBar.AppointmentClipboardButton.DragDrop += new System.Windows.Forms.DragEventHandler(AppointmentClipboardButton_DragDrop);
				// Subscribes to clipboard updates with an empty Guid key. The matching unsubscribe
				// is done in detachSchedulerToolBarEvents.
				PrmApplication.ApplicationContext.ApplicationNotificationFactory.SubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), UpdateAppointmentClipboardIcon, Guid.Empty);//update clipboard icon when new record is added


				//Home page and Message Page
				_schedulerToolBar.StartPageButton.Click += new System.EventHandler(passClickToMainMenu);
				_schedulerToolBar.MessageCenterButton.Click += new System.EventHandler(passClickToMainMenu);
			}
		}

		private void UpdateAppointmentClipboardIcon(Type businessObject, Guid uid, params object[] args)
		{
			if (CurrentUser.AppointmentClipboardList != null)
			{
				// Removal runs only when the clipboard is non-empty and the first argument is a
				// Guid. The action name is then read from the second argument.
				if ((CurrentUser.AppointmentClipboardList.Count > 0) && (args.Length > 0) && (args[0] is Guid))
				{
					Guid clipboardUid = (Guid)args[0];

					string action = args[1].ToString();

					//We have no way of knowing how many copies to remove so we will remove all and let
					//the user decide to copy those items back
					if (action.Equals("remove"))
						AppointmentClipboardUtls.RemoveFromClipboard(clipboardUid);
				}

			   
				// The toolbar's clipboard button shows checked whenever the list still has items.
				bool isChecked = (CurrentUser.AppointmentClipboardList.Count > 0);
				_schedulerToolBar.AppointmentClipboardChecked(isChecked);
			}
		}

		//Detach event handlers from toolbar buttons
		private void detachSchedulerToolBarEvents()
		{
			// Mirrors attachSchedulerToolBarEvents. Delegate removal matches by target and method,
			// so new delegate instances are enough to unhook.
			if (_schedulerToolBar != null)
			{
				//Day buttons
				_schedulerToolBar.PreviousDayButton.Click -= new System.EventHandler(PreviousDayButton_Click);
				_schedulerToolBar.NextDayButton.Click -= new System.EventHandler(NextDayButton_Click);

				//View buttons
				_schedulerToolBar.OneDayViewButton.Click -= new System.EventHandler(OneDayViewButton_Click);
				_schedulerToolBar.WorkWeekViewButton.Click -= new System.EventHandler(WorkWeekViewButton_Click);
				_schedulerToolBar.WeekViewButton.Click -= new System.EventHandler(WeekViewButton_Click);

				//DateBox button
				_schedulerToolBar.FindDateBox.FindDateBox.SelectionChanged -= new System.EventHandler(_findDateCalendar_SelectionChanged);

				//Calendar List Textbox
				_schedulerToolBar.FindCalendar.FindTextControl.SelectionChanged -= new EventHandler(_findTextCalendar_SelectionChanged);

				_schedulerToolBar.WaitingListButton.Click -= new EventHandler(WaitingListButton_Click);


				_schedulerToolBar.AppointmentClipboardButton.MouseDown -= new System.Windows.Forms.MouseEventHandler(AppointmentClipboardButton_MouseDown);
				_schedulerToolBar.AppointmentClipboardButton.MouseMove -= new System.Windows.Forms.MouseEventHandler(AppointmentClipboardButton_MouseMove);
				_schedulerToolBar.AppointmentClipboardButton.MouseUp -= new System.Windows.Forms.MouseEventHandler(AppointmentClipboardButton_MouseUp);
				_schedulerToolBar.AppointmentClipboardButton.DragEnter -= new System.Windows.Forms.DragEventHandler(AppointmentClipboardButton_DragEnter);
				_schedulerToolBar.AppointmentClipboardButton.DragOver -= new System.Windows.Forms.DragEventHandler(AppointmentClipboardButton_DragOver);
				_schedulerToolBar.AppointmentClipboardButton.DragDrop -= new System.Windows.Forms.DragEventHandler(AppointmentClipboardButton_DragDrop);
				_schedulerToolBar.PrintScheduleButton.Click -= new System.EventHandler(PrintScheduleButton_Click);
				_schedulerToolBar.StartPageButton.Click -= new System.EventHandler(passClickToMainMenu);
				_schedulerToolBar.MessageCenterButton.Click -= new System.EventHandler(passClickToMainMenu);

				PrmApplication.ApplicationContext.ApplicationNotificationFactory.UnSubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), this);//stop updating the clipboard icon

			}
		}

		//create a new toolbar on first run
		//otherwise get an existing one
		private void createNewOrGetExistingToolbar()
		{
			//first look for existing toolbar
			foreach (Control c in FormBrowser.ToolStripContainer.TopToolStripPanel.Controls)
			{
				// Reuses the first SchedulerToolStrip already in the top panel, so several pages
				// in one browser can share one toolbar.
				if (c is SchedulerToolStrip)
				{
					_schedulerToolBar = (SchedulerToolStrip)c;
					break;
				}
			}

			//Toolbar does not exist -> create new
			if (_schedulerToolBar == null)
			{
				// Layout is suspended while the new toolbar is added to the top panel.
				this.FormBrowser.SuspendLayout();
				_schedulerToolBar = new SchedulerToolStrip(PrmApplication.ApplicationContext.MenuToolbarImageList);
				FormBrowser.ToolStripContainer.TopToolStripPanel.Controls.Add(_schedulerToolBar);
				FormBrowser.ResumeLayout();
			}
		}


		//The view buttons are a toggle-stlye button set, has radio button behavior
		//so they are mutual exclusive
		private void WeekViewButton_Click(object sender, EventArgs e)  
		{

			using (new PrmCursor(parentForm))
			{

				PrmToolStripButton selectedButton = (PrmToolStripButton)sender;
				

				// Changes the view first, then MoveCalendarDT(0) refetches and redraws for the new
				// range without moving the date.
				scheduleView = ScheduleViewType.Week;
				_schedulerToolBar.PushViewButton(selectedButton);
				_schedulerToolBar.SetDateNavigationButtons(true);

				MoveCalendarDT(0.0F);
			}
		}

		private void WorkWeekViewButton_Click(object sender, EventArgs e)  
		{
			using (new PrmCursor(parentForm))
			{

				PrmToolStripButton selectedButton = (PrmToolStripButton)sender;

				// Work-week view: the range and columns cover only the days on which the selected
				// calendar is open.
				scheduleView = ScheduleViewType.WorkWeek;
				_schedulerToolBar.PushViewButton(selectedButton);
				_schedulerToolBar.SetDateNavigationButtons(true);

				MoveCalendarDT(0.0F);
			}


		}

		private void OneDayViewButton_Click(object sender, EventArgs e)  
		{
			using (new PrmCursor(parentForm)) //hourglass while we are in this code...
			{
				PrmToolStripButton selectedButton = (PrmToolStripButton)sender;

				// One-day view: date navigation buttons are turned off while it is active.
				scheduleView = ScheduleViewType.OneDay;
				_schedulerToolBar.PushViewButton(selectedButton);
				_schedulerToolBar.SetDateNavigationButtons(false);

				MoveCalendarDT(0.0F);
			}
		}

		private void NextDayButton_Click(object sender, EventArgs e)
		{
			using (new PrmCursor(parentForm))
			{
				// Steps 7 days in either week view and 1 day in the one-day and all-calendars
				// views.
				int days = 1; //Using Single OneDayView
				if (scheduleView == ScheduleViewType.WorkWeek || scheduleView == ScheduleViewType.Week)
				{
					days = 7;
				}

				MoveCalendarDT(days);
			}
		}

		private void PreviousDayButton_Click(object sender, EventArgs e) 
		{ 
			using (new PrmCursor(parentForm))
			{
				int days = 1; //Using Single OneDayView
				if (scheduleView == ScheduleViewType.WorkWeek || scheduleView == ScheduleViewType.Week)
				{
					days = 7;
				}

				// Same step rule as NextDayButton_Click, negated to move backwards.
				MoveCalendarDT(-days);
			}
		}

		private void _findDateCalendar_SelectionChanged(object sender, EventArgs e)
		{
			FindDateBox findDateBox = (FindDateBox)sender;

			string datestr = findDateBox.Text;

			//Use this function to determine if the text has eligible for a date
			if (Uty.IsValidDate(datestr))
			{
				// A valid date becomes the anchor and triggers a full reload. Invalid text returns
				// focus to the box, and the form title is updated in either case.
				_calendarDate = DateTime.Parse(datestr);
				MoveCalendarDT(0.0F);
			}
			else
			{
				findDateBox.Focus();
			}
			SetFormTitle();

		}

		private void _findTextCalendar_SelectionChanged(object sender, EventArgs e)
		{
            // Trims the selection from the end until 7 remain. For example, with 9 selected, items
            // at indexes 8 and 7 are removed, in that order.
            if (((FindTextControl)sender).SelectedItems.Count > 7)
            {
                MessageBox.Show("Schedule can only support a maximum of 7 calendars.", "Unable to add all calendars", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                for (int i = ((FindTextControl)sender).SelectedItems.Count; i > 7; i--)
                {
                    ((FindTextControl)sender).SelectedItems.RemoveAt(i - 1);
                }
                ((FindTextControl)sender).Refresh();
            }

				// Holds the trimmed selection, which every later method reads.
				_selectedCalendars = ((FindTextControl)sender).SelectedItems;
				
				
				//If nothing is selected, then:
                bool isEnabled = _selectedCalendars.Count != 0;

				_schedulerToolBar.PreviousDayButton.Enabled = isEnabled;
				_schedulerToolBar.NextDayButton.Enabled = isEnabled;
				_schedulerToolBar.OneDayViewButton.Enabled = isEnabled;
				_schedulerToolBar.WorkWeekViewButton.Enabled = isEnabled;
				_schedulerToolBar.WeekViewButton.Enabled = isEnabled;
				_schedulerToolBar.FindDateBox.FindDateBox.Enabled = isEnabled;

                _schedulerToolBar.PrintScheduleButton.Visible = _selectedCalendars.Count > 0;

				// With nothing selected, refreshing stops and the schedule control is hidden, and
				// no data is loaded.
				if (_selectedCalendars.Count == 0)
				{
					this.FormBrowser.RefreshTimer.Stop();
					ParentControl.Visible = false;

					return;
				}

				// Subscribes to ListCalendar updates for the selected calendars so CalendarUpdated
				// can reload. Dispose unsubscribes.
				PrmApplication.ApplicationContext.ApplicationNotificationFactory.SubscribeBusinessObjectUpdated(typeof(ListCalendar), CalendarUpdated, _selectedCalendars);//notify when appointment has been updated

				ParentControl.Visible = true;

				// Two or more calendars force the all-calendars view. Dropping back to one
				// calendar returns to the one-day view.
				if (_selectedCalendars.Count > 1)
				{					
					scheduleView = ScheduleViewType.AllCalendars;
				}
				else if (scheduleView == ScheduleViewType.AllCalendars)
				{
					scheduleView = ScheduleViewType.OneDay;
				}

				// The first selected item's Tag must convert to an integer interval.
				displayInterval = Convert.ToInt32(_selectedCalendars.Item(0).Tag);

				// Loads the calendar data before redrawing at the current date.
				LoadData();

				this.MoveCalendarDT(0.0F);
		}

		private void resetFormSwitchName()
		{
			// Rebuilds the page URL from the selected calendars, the anchor date and the view, so
			// the form can be switched back to this state.
			string url = ControlDesktopCalendar.BuildSchedulerUrl( (Guid[])_selectedCalendars.GetGuidList().ToArray(typeof(Guid)), this._calendarDate, this.scheduleView) ;
			this.parentForm.FormSwitchName = url;
		}
		
		private void CalendarUpdated(Type businessObject, Guid uid, params object[] parms)
		{
			// Only no parameters or a single DateTime are accepted. Anything else throws an
			// ApplicationException.
			if (parms.Length != 0)
			{
				if (parms.Length != 1 || !(parms[0] is DateTime))
					throw new ApplicationException("Only one parameter was expected and of type DateTime");


				DateTime date = (DateTime)parms[0];

				DateTime startDate;
				DateTime endDate;
				GetDisplayStartEndDates(out startDate, out endDate);

				// An update dated outside the displayed range is ignored; a bare update with no
				// parameters always reloads.
				if (startDate.CompareTo(date.Date) > 0 || endDate.CompareTo(date.Date) < 0)
					return;
			}
			LoadData();
			this.MoveCalendarDT(0.0F);
		}

		private void WaitingListButton_Click(object sender, EventArgs e)
		{
			if (sliderWaitList != null)
			{
				// A hidden slider is shown. A visible one has its auto-hide toggled. The browser
				// is then reactivated.
				if (!sliderWaitList.Content.Visible)
				{
					FormBrowser.ToolStripContainer.DockingManager.ShowControl(sliderWaitList.Content, true);
				}
				else
				{
					FormBrowser.ToolStripContainer.DockingManager.ToggleContentAutoHide(sliderWaitList.Content); 
				}
				FormBrowser.Activate();
			}
		}

		private void AppointmentClipboardButton_Click(object sender, EventArgs e)
		{
			// Same show-or-toggle behaviour as the waiting list. It is reached from
			// AppointmentClipboardButton_MouseUp when the mouse has not moved far.
			if (sliderAppointmentClipboard != null)
			{
				if (!sliderAppointmentClipboard.Content.Visible)
				{
					FormBrowser.ToolStripContainer.DockingManager.ShowControl(sliderAppointmentClipboard.Content, true);
				}
				else
				{
					FormBrowser.ToolStripContainer.DockingManager.ToggleContentAutoHide(sliderAppointmentClipboard.Content); 
				}
				FormBrowser.Activate();
			}
		}

		private void AppointmentClipboardButton_MouseDown(object sender,
		   System.Windows.Forms.MouseEventArgs e)
		{
			// Uses the screen position, not e.Location, so it can be compared with
			// Control.MousePosition later.
			oldMousePos = System.Windows.Forms.Control.MousePosition;
		}

		private void AppointmentClipboardButton_MouseMove(object sender,
		   System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
			{
				// Encodes which button is held, "1" for left and "2" for right, and appends it to
				// the drag payload.
				string btn = "0";
				
				if (e.Button == MouseButtons.Left)
				{
					btn = "1";
				}
				else if (e.Button == MouseButtons.Right)
				{
					btn = "2";
				}

				// A drag starts only once the pointer moves more than pixelDelta on either axis.
				// For example, from (100,100) to (106,100) is 6 > 5 and starts a drag.
				if (Math.Abs(oldMousePos.X - System.Windows.Forms.Control.MousePosition.X) > pixelDelta || Math.Abs(oldMousePos.Y - System.Windows.Forms.Control.MousePosition.Y) > pixelDelta)
				{

					if (CurrentUser.AppointmentClipboardList != null && CurrentUser.AppointmentClipboardList.Count > 0)
					{
						// Drags the most recently added clipboard appointment, with payload
						// "cbmain" + guid + ";" + button.
						int index = CurrentUser.AppointmentClipboardList.Count - 1;

						string guid = CurrentUser.AppointmentClipboardList[index].ToString();               
						
						_schedulerToolBar.AppointmentClipboardButton.DoDragDrop("cbmain" + guid + ";" + btn, DragDropEffects.Copy | DragDropEffects.Move);
					}
				}
			}
		}

		private void AppointmentClipboardButton_MouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			// Past the movement threshold, a release starts a "clipboardicon" drag. Otherwise a
			// left or right release acts as a click that opens the clipboard slider.
			if (Math.Abs(oldMousePos.X - Control.MousePosition.X) > pixelDelta || Math.Abs(oldMousePos.Y - Control.MousePosition.Y) > pixelDelta)
			{
				_schedulerToolBar.AppointmentClipboardButton.DoDragDrop("clipboardicon", DragDropEffects.Copy | DragDropEffects.Move);			
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				AppointmentClipboardButton_Click(sender, e);
			}

			// Resets the cursor whichever branch ran.
			Cursor.Current = Cursors.Default;
		}

		private void AppointmentClipboardButton_DragEnter(object sender, DragEventArgs e)
		{
			// Any text payload is accepted as a copy on entry. DragOver narrows this to payloads
			// containing "calendar".
			if (e.Data.GetDataPresent(DataFormats.Text))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void AppointmentClipboardButton_DragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.StringFormat))
			{
				string moveData = (string)e.Data.GetData(DataFormats.StringFormat);
				// Only payloads containing "calendar" set the effect and the status text. Other
				// payloads keep the effect chosen on entry.
				if (moveData.Contains("calendar"))
				{
					e.Effect = DragDropEffects.Copy;
					parentForm.SetStatusText("DragOver");
				}
			}


		}

		private void AppointmentClipboardButton_DragDrop(object sender, DragEventArgs e)
		{
			//Add the dropped appointment to the user's clipboard
			string moveData = (e.Data.GetData(DataFormats.StringFormat).ToString());


			if (!moveData.Contains("calendar"))	//Not dropping from the schedule: no appointment Guid to read
				return;

			// Text after the first "calendar" marker is parsed as the appointment Guid; new Guid
			// throws on anything that is not a Guid there.
			Guid apptGuid = new Guid(moveData.Substring(moveData.IndexOf("calendar") + 8).Replace("calendar", "")); 
			

			// Guarantees a list exists before the Contains checks below.
			if (CurrentUser.AppointmentClipboardList == null)
				CurrentUser.AppointmentClipboardList = new List<Guid>();

			using (ObjectContext tempContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
			{
				cyviRix.Prm.BusinessObject.Appointment appointment = null;
				// A Guid already on the clipboard is only refreshed in the main context, and
				// nothing is added for it.
				if (CurrentUser.AppointmentClipboardList != null && CurrentUser.AppointmentClipboardList.Contains(apptGuid))
				{
					appointment = objectContext.GetObjectFromTable<cyviRix.Prm.BusinessObject.Appointment>(apptGuid, ObjectContext.LoadRules.Refresh);
				}
				if (appointment == null)
				{
					appointment = new AppointmentFactory(tempContext).FindObject(apptGuid);
					// Adds the appointment only when it exists, is not already in the clipboard,
					// and is not already listed.
					if (appointment != null && AppointmentClipboard.AppointmentInClipboard(appointment) == false && CurrentUser.AppointmentClipboardList.Contains(apptGuid) == false)
					{
						CurrentUser.AppointmentClipboardList.Add(appointment.AppointmentUid);
						PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(cyviRix.Prm.BusinessObject.Appointment), Guid.Empty);
						// The icon notification fires only for the first item, when the clipboard
						// goes from empty to non-empty.
						if (CurrentUser.AppointmentClipboardList.Count == 1)
						{
							PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), Guid.Empty);//update clipboard icon when new record is added
						}

						// Marks the appointment with the current user as clipboard owner and saves
						// it through the temporary context. InitClipboard later rebuilds the list
						// from this field.
						appointment.ClipboardUserUid = PrmApplication.RuntimeContext.CurrentUserGuid;
						tempContext.SaveChanges();
					}
				}
			}
		}
		private void PrintScheduleButton_Click(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<H5>" + HttpUtility.HtmlEncode(parentForm.Text) + "</H5>");

			// Prints from the first "<TABLE " in the rendered body, preceded by the form title as
			// an encoded H5 heading.
			int pos = _schedulerBody.innerHTML.IndexOf(@"<TABLE ");

			string body = _schedulerBody.innerHTML.Substring(pos);

			//Remove PRM specific style info:
			body = body.Replace(@"OVERFLOW-Y: scroll;", "");//relocating the vertical scroll left.
			// Every cell gets a 9px font so the grid fits on paper.
			body = body.Replace(@"<TD ", "<TD style=\"font-size:9px\" ");

			sb.Append(PrintScheduleHTMLFixUp_ChangeUnitPixelToPoint_AlignCellPadding(body));

			PrintHtml print = new PrintHtml();
			print.PrintHtmlString( sb.ToString(), false );
		}

		private void passClickToMainMenu(object sender, EventArgs e)
		{
			// Forwards the button click to the main menu item with the same Name. This only
			// happens when the parent form is a PrmFormBrowser.
			ToolStripItem item = (ToolStripItem)sender;
			PrmFormBrowser formBrowser = parentForm as PrmFormBrowser;
			if (formBrowser != null)
			{
				formBrowser.MainMenu.ClickMenu(item.Name);
			}
		}

		//Used in Print and in Schedule_js's PrintSchedule.
		public static String PrintScheduleHTMLFixUp_ChangeUnitPixelToPoint_AlignCellPadding(String body)
		{
			// The replacements match the browser's serialized HTML text exactly (uppercase tags,
			// unquoted attributes), so any change in attribute order or spacing leaves the text
			// untouched.
			body = body.Replace(@"<TR height=17>", @"<TR height=20pt>");
			body = body.Replace(@" #000000 1px solid; ", @" #000000 1pt solid; ");

			body = body.Replace(@"<TABLE id=scheduleTime title=""Click here to schedule an appointment"" class=handCursor style=""TABLE-LAYOUT: fixed"" cellSpacing=1 cellPadding=0>",
				@"<TABLE id=scheduleTime title=""Click here to schedule an appointment"" class=handCursor style=""TABLE-LAYOUT: fixed"" cellSpacing=2pt cellPadding=0>");

			//Align the cell padding of the calendars' collumns.
			// 1.  Locate the right TABLE element 
			//			<TABLE id=scheduleDay5 STYLE="TABLE-LAYOUT: fixed" cellSpacing=1 cellPadding=2>
			//2. change the cellPadding and cellSpacing on this table.
			//			cellSpacing=1 cellPadding=2		->	cellSpacing=2pt cellPadding=0
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(body,"<TABLE id=scheduleDay([0-9]*) style=\"TABLE-LAYOUT: fixed\" cellSpacing=1 cellPadding=2>");
			// Regex.Match finds only the first scheduleDay table. Replace then rewrites every copy
			// of that exact tag text.
			if (m.Success)
			{
				String replStr = m.Value.Replace("cellSpacing=1 cellPadding=2", "cellSpacing=2pt cellPadding=0");
				body = body.Replace(m.Value,replStr);
			}

			return body;
		}
		#endregion
		private void RefreshTimer_Tick(System.Object sender, EventArgs e)
		{
			// Refetches and redraws at the current date without moving it.
			MoveCalendarDT(0.0f);
		}

		private void LoadData()
		{
			// Builds the quoted calendar list. It stays null in a single view when the toolbar has
			// no selected calendar, and a null list is never treated as cached.
			string calendarUids = null;
			if (this.scheduleView == ScheduleViewType.AllCalendars)
			{
				// The selected calendar(s) guids, strung together and single quoted for SQL, e.g.
				//		'53C61011-B36C-E501-85F0-ABC8DBEBD26E','1FB7E43C-9356-E501-85F0-ABC8DBEBD26E'
				calendarUids = Appointments.CalendarUids(_selectedCalendars);
			}
			else if (_schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid != Guid.Empty)
			{
				// Single view: one quoted Guid, for example "'<guid>'".
				calendarUids = "'" + _schedulerToolBar.FindCalendar.FindTextControl.SelectedGuid.ToString() + "'";
			}

			// Runs the sync on every call, before the cache check, so it runs even when the
			// calendar list is unchanged.
			UpdateOutlookAppointment();

			//Skip re-querying the list of calendars we already have.
			if (this.m_sCalendarUids != null && this.m_sCalendarUids.Equals(calendarUids))
				return;

			// Cached so the next call with the same list skips the fetch, the title update and the
			// clipboard reload.
			this.m_sCalendarUids = calendarUids;

			// Runs the "LoadCalendars" fetch, passing the quoted list as @pCalendarUids.
			objectContext.FetchEntityList("LoadCalendars", new object[] { "@pCalendarUids", this.m_sCalendarUids });
			SetFormTitle();

			this.InitClipboard();
		}


		private void InitClipboard()
		{

			// Rebuilds the in-memory clipboard from scratch, so it matches the saved owner field.
			if (CurrentUser.AppointmentClipboardList == null)
			{
				CurrentUser.AppointmentClipboardList = new List<Guid>();
			}
			else
			{
				CurrentUser.AppointmentClipboardList.Clear();
			}

			using (ObjectContext tempContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
			{
				AppointmentFactory af = new AppointmentFactory(tempContext);

				// Finds every appointment whose ClipboardUserUid is the current user. Duplicate
				// Guids are skipped while copying.
				IEntityObjectList<cyviRix.Prm.BusinessObject.Appointment> appointments = af.Find("ClipboardUserUid={0}", PrmApplication.RuntimeContext.CurrentUserGuid);

				foreach (cyviRix.Prm.BusinessObject.Appointment appointment in appointments)
				{
					if ((CurrentUser.AppointmentClipboardList.Contains(appointment.AppointmentUid) == false))
					{
						CurrentUser.AppointmentClipboardList.Add(appointment.AppointmentUid);
					}
				}
				_schedulerToolBar.AppointmentClipboardChecked((CurrentUser.AppointmentClipboardList.Count > 0));
			}
		}

		private void UpdateOutlookAppointment() 
		{
			XmlElement attributeElement = PrmApplication.ApplicationContext.CurrentUser.GetSettingElement("OutlookSync");

			try
			{
				// The sync runs only when SyncPRMCalendarToOutlook and AutoSyncUponScheduleOpen
				// both parse as true and SyncComputerName equals this machine's name, ignoring
				// case. Non-boolean text makes Convert.ToBoolean throw, which the empty catch
				// swallows along with any error from the update itself.
				if (attributeElement != null && !String.IsNullOrEmpty(attributeElement.GetAttribute("SyncPRMCalendarToOutlook")) && Convert.ToBoolean(attributeElement.GetAttribute("SyncPRMCalendarToOutlook")) &&
					attributeElement != null && !String.IsNullOrEmpty(attributeElement.GetAttribute("SyncComputerName")) && attributeElement.GetAttribute("SyncComputerName").Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase) &&
					attributeElement != null && !String.IsNullOrEmpty(attributeElement.GetAttribute("AutoSyncUponScheduleOpen")) && Convert.ToBoolean(attributeElement.GetAttribute("AutoSyncUponScheduleOpen")))
				{
					OutlookUpdate update = new OutlookUpdate();
					update.UpdateAppointments(objectContext, attributeElement, PrmApplication.RuntimeContext.CurrentUserGuid);//update outlook appointments
				}
			
			}
			catch
			{
				//do nothing
			}
		}

		private void SetFormTitle()
		{
			if (_schedulerToolBar != null && _schedulerToolBar.FindDateBox != null && _schedulerToolBar.FindCalendar != null && _schedulerToolBar.FindCalendar.FindTextControl != null)
			{
				// Captions the form "Schedule" with the date box text and the calendar control
				// text, joined by " - ".
				FormBrowser.SetCaption("Schedule", _schedulerToolBar.FindDateBox.Text + " - " + _schedulerToolBar.FindCalendar.FindTextControl.Text);
			}
		}

		private void CreateWaitingListSlider(PrmWebBrowser _webBrowser)
		{
			if (sliderWaitList == null)
			{
				// Both sliders read the Waiting setting element and pass its XML to their
				// controls, along with the same refresh interval.
				XmlElement pageState = PrmApplication.ApplicationContext.CurrentUser.GetSettingElement(SettingType.Waiting);

				// Makes the browser the docking manager's inner control, so the slider docks to
				// its left.
				FormBrowser.ToolStripContainer.DockingManager.InnerControl = _webBrowser;
				ControlSliderWaitingList control = new ControlSliderWaitingList(FormBrowser, pageState.OuterXml, RefreshInterval());
				control.Name = "Scheduler_ControlWaitingList";
				sliderWaitList = new PrmSlider<ControlSliderWaitingList>(FormBrowser, control, "Waiting List", 62, State.DockLeft);

				//Force inital load				
				control.RefreshDisplay(IDesktopControl_RefreshReasons.Startup);
				// The browser is reactivated after the slider is created.
				FormBrowser.Activate();
			}
		}

		private void CreateClipboardSlider(PrmWebBrowser _webBrowser)
		{
			if (sliderAppointmentClipboard == null)
			{
				XmlElement pageState = PrmApplication.ApplicationContext.CurrentUser.GetSettingElement(SettingType.Waiting);

				FormBrowser.ToolStripContainer.DockingManager.InnerControl = _webBrowser;
				ControlSliderAppointmentClipboard control = new ControlSliderAppointmentClipboard(FormBrowser, pageState.OuterXml, RefreshInterval());
				control.Name = "Scheduler_ControlAppointmentClipboard";
				sliderAppointmentClipboard = new PrmSlider<ControlSliderAppointmentClipboard>(FormBrowser, control, "Clipboard", 62, State.DockLeft);

				//Force inital load
				control.RefreshDisplay(IDesktopControl_RefreshReasons.Startup);
				FormBrowser.Activate();

			}
			// The toolbar's clipboard button state is resynced on every call, even when the slider
			// already exists.
			if (CurrentUser.AppointmentClipboardList != null)
			{
				_schedulerToolBar.AppointmentClipboardChecked((CurrentUser.AppointmentClipboardList.Count > 0));
			}
		}

		private int RefreshInterval()
		{
			ListDesktopControlFactory factory = new ListDesktopControlFactory(objectContext);
			// Uses the RefreshInterval setting of the "Calendar" desktop control, which is stored
			// in seconds.
			ListDesktopControl desktopControl = factory.FindFirst("Name={0}", "Calendar");

			// A missing control, or an interval of zero or less, gives 60000 ms.
			if (desktopControl == null || desktopControl.RefreshInterval <= 0)
				return 60000;

			// Converts seconds to milliseconds. For example, 30 becomes 30000.
			return desktopControl.RefreshInterval * 1000;
		}

	} //end class
} //end namespace
