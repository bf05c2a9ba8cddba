/*
 * Connects a WinForms calendar-template editor to an HTML scheduler page hosted through mshtml.
 * The constructor loads the template head, and init finds hidden input elements in the page body.
 * C# talks to the page script by putting an argument in one of those inputs and clicking it.
 * CreateBody works out the hour range of the displayed days and rewrites the header and shell
 * tables, and BuildSchedule then asks the page to fill each day column. The header's toggle image
 * calls Toggle24HrView back, edits go through a child object context with a redraw on OK, and the
 * toolbar pages through days seven at a time.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using mshtml;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using MessageBox = cyviRix.Prm.Client.UI.BaseControls.PrmMessageBox;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar;
using cyviRix.Prm.Client.UI.Scheduler;
using cyviRix.Prm.Client.UtilityLibrary;

using Neo.Framework;
using Neo.Core;


namespace cyviRix.Prm.Client.Web.External.Scheduler
{
    /// <summary>
    /// Keeps a 1-based, inclusive window of template days on screen, at most seven days wide, plus
    /// the 24-hour toggle flag.
    /// </summary>
    public class CalendarTemplateSlots : ExternalHandler
    {
        /// <summary>
        /// Hidden page inputs act as a message channel: the value carries the argument and click()
        /// signals the page script.
        /// </summary>
        private IHTMLElement _schedulerBody;
        private IHTMLElement _hiddenXmlTrigger;
        private IHTMLElement _hiddenSetCalendarAttribute;
        private IHTMLElement _hiddenSetCalendarTemplate;
        private IHTMLElement _hiddenDrawTime;
        private CalendarTemplateToolBar _calendarTemplateToolBar;

        /// <summary>
        /// Loaded once in the constructor and supplies NumDays, the default StartTime and EndTime,
        /// and DisplayInterval to every draw and edit.
        /// </summary>
        private ListCalendarTemplateHead _calendarTemplateHead;

        /// <summary>
        /// Read by SetOfficeHoursImage to choose the header image, and exposed through
        /// Display24HoursView.
        /// </summary>
        private bool _display24HourView = false;
        /// <summary>
        /// Both bounds are template day numbers starting at 1; every drawing loop runs from begin
        /// to end inclusive.
        /// </summary>
        private short _displayBeginDay = 1;
        private short _displayEndDay = 1;

        #region Constructors
        /// <summary>
        /// Assumes the parent control is nested three levels below a ControlCalendarTemplate;
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        public CalendarTemplateSlots(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // Get Start Time, End Time, and Display Interval
            Guid calendarTemplateHeadUid = ((ControlCalendarTemplate)ParentControl.Parent.Parent.Parent).CalendarTemplateHeadUid;
            ListCalendarTemplateHeadFactory calendarTemplateHeadFactory = new ListCalendarTemplateHeadFactory(objectContext);
            _calendarTemplateHead = calendarTemplateHeadFactory.FindObject(calendarTemplateHeadUid);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// The hidden inputs must be looked up before SetCalendarTemplate clicks one of them. The
        /// end day must be capped before GenerateToolBar, because SetButtonEnableState compares it
        /// with NumDays: with 10 days the window is 1 to 7 and Next is enabled, with 5 days it is 1
        /// to 5 and Next is disabled.
        /// </summary>
        public void init(IHTMLElement SchedulerBody)
        {
            _schedulerBody = SchedulerBody;
            _hiddenXmlTrigger = (IHTMLElement)_schedulerBody.children.item("hiddenXmlTrigger", null);
            _hiddenSetCalendarAttribute = (IHTMLElement)_schedulerBody.children.item("hiddenSetCalendarAttribute", null);
            _hiddenSetCalendarTemplate = (IHTMLElement)_schedulerBody.children.item("hiddenSetCalendarTemplate", null);
            _hiddenDrawTime = (IHTMLElement)_schedulerBody.children.item("hiddenDrawTime", null);

            // Sends the template head uid to the page before anything is drawn.
            SetCalendarTemplate();

            // Reset End day to the number of Days in the "CalendarTemplateHead" if it is less than 7
            _displayEndDay = _calendarTemplateHead.NumDays > 7 ? (short)7 : _calendarTemplateHead.NumDays;

            GenerateToolBar();
            DrawWebPage();
        }

        /// <summary>
        /// Drops the cached head and page element references before the base handler is disposed.
        /// </summary>
        public override void Dispose()
        {
            _calendarTemplateHead = null;
            _schedulerBody = null;
            _hiddenXmlTrigger = null;
            _hiddenSetCalendarTemplate = null;
            _hiddenDrawTime = null;

            base.Dispose();
        }

        /// <summary>
        /// Only widens the running range and never narrows it. Times are minutes from midnight and
        /// are rounded outward to whole hours, so a start of 510 gives hour 8 (floor of 8.5) and an
        /// end of 1050 gives hour 18 (ceiling of 17.5).
        /// </summary>
        private void InitDisplayTime(Int16 dayStartTime, Int16 dayEndTime, ref Int16 shCalendarStartTime,
            ref Int16 shCalendarEndTime, ref int iStartHr, ref int iEndHr)
        {
            int startHour = (int)Math.Floor((decimal)(dayStartTime / 60d));
            int endHour = (int)Math.Ceiling((decimal)(dayEndTime / 60d));

            shCalendarStartTime = dayStartTime < shCalendarStartTime ? dayStartTime : shCalendarStartTime;
            shCalendarEndTime = dayEndTime > shCalendarEndTime ? dayEndTime : shCalendarEndTime;
            iStartHr = startHour < iStartHr ? startHour : iStartHr;
            iEndHr = endHour > iEndHr ? endHour : iEndHr;
        }

        public void CreateBody()
        {
            // The seeds are opposite extremes (1440 minutes, hour 24 against 0), so the first
            // InitDisplayTime call always replaces them.
            Int16 shCalendarStartTime = 1440;
            Int16 shCalendarEndTime = 0;
            int iStartHr = 24;
            int iEndHr = 0;

            // The head's own hours start the range, so the view spans at least those hours even
            // when no day is open.
            InitDisplayTime(_calendarTemplateHead.StartTime, _calendarTemplateHead.EndTime, ref shCalendarStartTime,
                ref shCalendarEndTime, ref iStartHr, ref iEndHr);

            // Each displayed day that has an open, active template day widens the range. A null
            // StartTime or EndTime on the day falls back to the head's value.
            for (short shDay = DisplayBeginDay; shDay <= DisplayEndDay; shDay++)
            {
                IEntityObjectList<ListCalendarTemplateDay> templateDayList =
                    _calendarTemplateHead.ListCalendarTemplateDayCalendarTemplateHead.Find("TemplateDay = {0} AND IsOpen = {1} AND Inactive = {2}",
                        shDay, true, false);

                // When several records match, only the first is used.
                if (templateDayList.Count > 0)
                {
                    InitDisplayTime((templateDayList[0].IsDBNullValue("StartTime") == true ? _calendarTemplateHead.StartTime : templateDayList[0].StartTime),
                        (templateDayList[0].IsDBNullValue("EndTime") == true ? _calendarTemplateHead.EndTime : templateDayList[0].EndTime),
                        ref shCalendarStartTime, ref shCalendarEndTime, ref iStartHr, ref iEndHr);
                }
            }

            // Only whole hours reach the page, joined as "start;end", for example "8;18".
            SetCalendarAttribute(iStartHr.ToString(), iEndHr.ToString());

            // The header and shell are rebuilt before DrawTime clicks its trigger, so the page
            // acts on the newly written tables.
            GenerateScheduleHeader();
            GenerateScheduleShell();
            DrawTime();
        }

        /// <summary>
        /// Builds the header as a string and replaces the existing scheduleHeader element. The
        /// first cell holds the toggle image, whose onclick flips the page's bDisplay24Hours flag
        /// and calls Toggle24HrView back. Then comes one "Day n" cell per displayed day, linked to
        /// the page's EditDayDetail(n), and a 15-pixel filler cell.
        /// </summary>
        public void GenerateScheduleHeader()
        {
            
            StringBuilder tableStr = new StringBuilder("<TABLE ID=\"scheduleHeader\" cellpadding=\"0\" cellspacing=\"1\" " +
                "STYLE=\"table-layout:fixed;\">");
            tableStr.Append("<TR HEIGHT=\"26\" ALIGN=\"CENTER\">");
            tableStr.Append("<TD WIDTH=\"41\"/><img id=\"calHrsImg\" class=\"handCursor\" " +
                "onclick=\"oSchedule.bDisplay24Hours = !oSchedule.bDisplay24Hours; " +
                "cyviRix.CalendarTemplateSlots.Toggle24HrView();\" width=\"23\" height=\"23\"/></TD>");

            for (short shDay = DisplayBeginDay; shDay <= DisplayEndDay; shDay++)
            {
                tableStr.Append("<TD CLASS=\"small\" ><a href=\"#\" onclick=\"EditDayDetail(");
                tableStr.Append(shDay.ToString());
                tableStr.Append(");\" hint=\"Edit Day Details\">");
                tableStr.Append("Day ");
                tableStr.Append(shDay.ToString());
                tableStr.Append("</a></TD>");
            }
            tableStr.Append("<TD WIDTH=\"15\">&nbsp;</TD></TR></TABLE>");

            // The replacement markup keeps the id scheduleHeader, so later redraws and
            // SetOfficeHoursImage can find the element again.
            IHTMLElement schedulerHeader = (IHTMLElement)_schedulerBody.children.item("scheduleHeader", null);
            schedulerHeader.outerHTML = tableStr.ToString();
        }

        /// <summary>
        /// Maps 0 to 6 onto Sun to Sat; any other value returns "Error".
        /// </summary>
        private string GetDayName(int i)
        {
            switch (i)
            {
                case 0:
                    return "Sun";
                case 1:
                    return "Mon";
                case 2:
                    return "Tues";
                case 3:
                    return "Wed";
                case 4:
                    return "Thur";
                case 5:
                    return "Fri";
                case 6:
                    return "Sat";
                default:
                    return "Error";
            }
        }

        /// <summary>
        /// Reaches the image by fixed positions (table, then tbody, then first row, then first
        /// cell), so it depends on the markup written by GenerateScheduleHeader. The image shows
        /// the view the user would switch to: officeHr.gif while in 24-hour mode and 24hr.gif
        /// otherwise.
        /// </summary>
        public void SetOfficeHoursImage()
        {
            IHTMLElement tableModification = (IHTMLElement)_schedulerBody.children.item("scheduleHeader", null);
            IHTMLElement tableModificationTBODY = (IHTMLElement)tableModification.children.item(null, 0);
            IHTMLElement tableModificationRows = (IHTMLElement)tableModificationTBODY.children.item(null, 0);
            IHTMLElement tableModificationCols = (IHTMLElement)tableModificationRows.children.item(null, 0);
            IHTMLImgElement calendarHoursImg = (IHTMLImgElement)tableModificationCols.children.item("calHrsImg", null);

            if (_display24HourView)
            {
                calendarHoursImg.src = "..\\images\\officeHr.gif";
                calendarHoursImg.alt = "Show Office Hours View";
            }
            else
            {
                calendarHoursImg.src = "..\\images\\24hr.gif";
                calendarHoursImg.alt = "Show 24 Hours View";
            }
        }

        /// <summary>
        /// Writes a time column holding the scheduleTime div, then one empty table per displayed
        /// day with id scheduleDay followed by the day number; days 8 to 14 give scheduleDay8
        /// through scheduleDay14. The result replaces scheduleShell inside oDiv.
        /// </summary>
        public void GenerateScheduleShell()
        {
            StringBuilder tableStr = new StringBuilder("<TABLE ID=\"scheduleShell\" cellpadding=\"0\" cellspacing=\"1\" " +
                "STYLE=\"table-layout:fixed\">");
            tableStr.Append("<TR valign=\"top\"><TD WIDTH=\"40\"><DIV ID=\"scheduleTime\"></DIV></TD>");
            for (short shDay = DisplayBeginDay; shDay <= DisplayEndDay; shDay++)
            {
                tableStr.Append("<TD><TABLE ID=\"scheduleDay" + shDay.ToString() + 
                    "\" STYLE=\"table-layout:fixed\"></TABLE></TD>");
            }
            tableStr.Append("</TR></TABLE>");

            IHTMLElement oDiv = (IHTMLElement)_schedulerBody.children.item("oDiv", null);
            IHTMLElement schedulerShell = (IHTMLElement)oDiv.children.item("scheduleShell", null);
            schedulerShell.outerHTML = tableStr.ToString();
        }

        /// <summary>
        /// The day number travels as the input's value, and the click asks the page to draw that
        /// day's column.
        /// </summary>
        private void DrawDayApptSlot(string scheduleColumn)
        {
            ((IHTMLInputButtonElement)_hiddenXmlTrigger).value = scheduleColumn;
            _hiddenXmlTrigger.click();
        }

        /// <summary>
        /// Tells the page which template head to work with, by its uid.
        /// </summary>
        private void SetCalendarTemplate()
        {
            ((IHTMLInputButtonElement)_hiddenSetCalendarTemplate).value = _calendarTemplateHead.CalendarTemplateHeadUid.ToString();
            _hiddenSetCalendarTemplate.click();
        }
        /// <summary>
        /// Sends the hour range as one "start;end" string.
        /// </summary>
        private void SetCalendarAttribute(string sStartHr, string sEndHr)
        {
            ((IHTMLInputButtonElement)_hiddenSetCalendarAttribute).value = sStartHr + ";" + sEndHr;
            _hiddenSetCalendarAttribute.click();
        }

        private void DrawTime()
        {
            _hiddenDrawTime.click();
        }

        /// <summary>
        /// Must run after CreateBody. The rebuilt header's image has no src, so SetOfficeHoursImage
        /// has to run after every header rebuild.
        /// </summary>
        public void BuildSchedule()
        {
            for (short scheduleColumn = DisplayBeginDay; scheduleColumn <= DisplayEndDay; scheduleColumn++)
            {
                DrawDayApptSlot(scheduleColumn.ToString());
            }

            //Update Image for calendar hours
            SetOfficeHoursImage();
        }

        /// <summary>
        /// Flips the flag and then does a full redraw, so the header image matches the new mode.
        /// </summary>
        public void Toggle24HrView()
        {
            _display24HourView = !_display24HourView;

            CreateBody();
            BuildSchedule();
        }

        /// <summary>
        /// Full redraw: the tables and hour range first, then the day columns and the image.
        /// </summary>
        public void DrawWebPage()
        {
            CreateBody();
            BuildSchedule();
        }
        /// <summary>
        /// Stores the requested window as given, with both bounds inclusive, and redraws.
        /// </summary>
        public void DrawWebPage(short shDisplayBeginDay, short shDisplayEndDay)
        {
            _displayBeginDay = shDisplayBeginDay;
            _displayEndDay = shDisplayEndDay;
            DrawWebPage();
        }

        /// <summary>
        /// Edits in a child context, so cancelling leaves the parent data untouched.
        /// FindCalendarTemplateDay returns the existing day or a new, unsaved one. On OK the child
        /// context is saved, the page redrawn and the form's OK button enabled. The context is
        /// detached whether or not the user pressed OK, and before the using block disposes it.
        /// </summary>
        public void EditDayDetail(short shDay)
        {
            using (ObjectContext childContext = ParentForm.GetChildObjectContext())
            {
                PrmDataObject data = new PrmDataObject(FindCalendarTemplateDay(shDay, childContext));
                using (FormEdit dialog = new FormEdit("Day " + shDay.ToString() + " Detail", data, new ControlCalendarTemplateDay(), true))
                {
                    if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
                    {
                        childContext.SaveChanges(true);
                        DrawWebPage();
                        EnableOKButton();
                    }
                    ParentForm.DetachChildContext(childContext);
                }
            }
        }

        /// <summary>
        /// Prepares a new slot for a click on an empty cell. The start is the parsed date string
        /// run through ConvertToMinutes, and the end adds the head's DisplayInterval: a start of
        /// 570 with an interval of 15 gives 585. Convert.ToInt16 throws OverflowException if the
        /// sum exceeds Int16 range.
        /// </summary>
        public void ConfigureCalendarTemplateEmptySlot(string sDateTime, short shDay)
        {
            using (ObjectContext childContext = ParentForm.GetChildObjectContext())
            {
                ListCalendarTemplateDay templateDay = FindCalendarTemplateDay(shDay, childContext);

                ListCalendarTemplateDaySlotFactory templateDaySlotFactory =
                    new ListCalendarTemplateDaySlotFactory(templateDay.Context);
                ListCalendarTemplateDaySlot newDaySlot = templateDaySlotFactory.CreateObject();
                newDaySlot.CalendarTemplateDayUid = templateDay.CalendarTemplateDayUid;
                newDaySlot.StartTime = DateTimeHelper.ConvertToMinutes(DateTime.Parse(sDateTime));
                newDaySlot.EndTime = Convert.ToInt16(newDaySlot.StartTime + templateDay.CalendarTemplateHead.DisplayInterval);

                PrmDataObject data = new PrmDataObject(newDaySlot);
                using (FormEdit dialog = new FormEdit("Calendar Template Slot for Day " + shDay.ToString(), data, new ControlCalendarTemplateDaySlot(), true))
                {
                    if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
                    {
                        childContext.SaveChanges(true);
                        DrawWebPage();
                        EnableOKButton();
                    }
                    ParentForm.DetachChildContext(childContext);
                }
            }
        }

        /// <summary>
        /// Loads an existing slot by its uid text; new Guid throws FormatException if the string is
        /// not a valid guid. The dialog title takes the day number from the slot's own template
        /// day.
        /// </summary>
        public void ConfigureCalendarTemplateAppointmentSlot(string sCalendarTemplateDaySlotUid)
        {
            using (ObjectContext childContext = ParentForm.GetChildObjectContext())
            {
                ListCalendarTemplateDaySlotFactory templateDaySlotFactory = new ListCalendarTemplateDaySlotFactory(childContext);
                ListCalendarTemplateDaySlot templateDaySlot = templateDaySlotFactory.FindObject(new Guid(sCalendarTemplateDaySlotUid));

                PrmDataObject data = new PrmDataObject(templateDaySlot);
                using (FormEdit dialog = new FormEdit("Calendar Template Slot for Day " + templateDaySlot.CalendarTemplateDay.TemplateDay.ToString(), data, new ControlCalendarTemplateDaySlot(), true))
                {
                    if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
                    {
                        childContext.SaveChanges(true);
                        DrawWebPage();
                        EnableOKButton();
                    }
                    ParentForm.DetachChildContext(childContext);
                }
            }
        }

        /// <summary>
        /// Assumes the parent form is a PrmForm whose AcceptButton is a PrmButton; otherwise a cast
        /// throws.
        /// </summary>
        private void EnableOKButton()
        {
            ((PrmButton)((PrmForm)this.ParentForm).AcceptButton).Enabled = true;
        }

        /// <summary>
        /// Looks up the first active day record for this head and day number. If none exists, it
        /// creates a new object with the head uid and day number in the given context, which is
        /// stored only if that context is saved.
        /// </summary>
        private ListCalendarTemplateDay FindCalendarTemplateDay(short shDay, ObjectContext objectContext)
        {
            ListCalendarTemplateDayFactory templateDayFactory = new ListCalendarTemplateDayFactory(objectContext);
            ListCalendarTemplateDay templateDay =
                templateDayFactory.FindFirst("CalendarTemplateHeadUid = {0} AND TemplateDay = {1} AND Inactive = {2}",
                    _calendarTemplateHead.CalendarTemplateHeadUid, shDay, 0);
            if (templateDay == null)
            {
                templateDay = templateDayFactory.CreateObject();
                templateDay.CalendarTemplateHeadUid = _calendarTemplateHead.CalendarTemplateHeadUid;
                templateDay.TemplateDay = shDay;
            }
            return templateDay;
        }

        /// <summary>
        /// Clears any toolbar already in the top panel so repeated calls do not stack toolbars. It
        /// adds the new one while layout is suspended, sets the initial button states, and then
        /// hooks the paging and date handlers.
        /// </summary>
        private void GenerateToolBar()
        {
            FormEdit formEdit = (FormEdit)ParentForm;
            if (formEdit.ToolStripContainer.TopToolStripPanel.Controls.Count > 0)
            {
                formEdit.ToolStripContainer.TopToolStripPanel.Controls.Clear();
            }

            ParentForm.SuspendLayout();

            _calendarTemplateToolBar = new CalendarTemplateToolBar(
                PrmApplication.ApplicationContext.MenuToolbarImageList, false, false);

            formEdit.ToolStripContainer.TopToolStripPanel.Controls.Add(_calendarTemplateToolBar);

            SetButtonEnableState();

            ParentForm.ResumeLayout();

            _calendarTemplateToolBar.PreviousDayButton.Click += new EventHandler(PreviousDayButton_Click);
            _calendarTemplateToolBar.NextDayButton.Click += new EventHandler(NextDayButton_Click);
            _calendarTemplateToolBar.FindStartingDate.SelectionChanged += new EventHandler(FindStartingDate_SelectionChanged);
        }

        /// <summary>
        /// Previous is off when the window starts at day 1, and Next is off when the window ends at
        /// the last template day (NumDays).
        /// </summary>
        private void SetButtonEnableState()
        {
            if (_displayBeginDay == 1)
            {
                _calendarTemplateToolBar.ButtonEnableState("PreviousDay", false);
            }
            else
            {
                _calendarTemplateToolBar.ButtonEnableState("PreviousDay", true);
            }

            if (_displayEndDay == _calendarTemplateHead.NumDays)
            {
                _calendarTemplateToolBar.ButtonEnableState("NextDay", false);
            }
            else
            {
                _calendarTemplateToolBar.ButtonEnableState("NextDay", true);
            }
        }

        /// <summary>
        /// Moves the window forward seven days and clamps the end to NumDays. With NumDays 10, the
        /// window 1 to 7 becomes 8 to 14, clamped to 8 to 10, and Next is disabled.
        /// </summary>
        private void NextDayButton_Click(object sender, System.EventArgs e)
        {
            using (PrmCursor cursor = new PrmCursor(ParentForm))
            {
                _displayBeginDay = (short)(_displayBeginDay + 7);
                _displayEndDay = Convert.ToInt16(_displayBeginDay + 6);
                if (_displayEndDay > _calendarTemplateHead.NumDays)
                {
                    _displayEndDay = _calendarTemplateHead.NumDays;
                }
                SetButtonEnableState();
                DrawWebPage();
            }
        }

        /// <summary>
        /// Moves the window back seven days and always makes it seven wide again, so 8 to 10
        /// becomes 1 to 7. The clamp still caps the end at NumDays.
        /// </summary>
        private void PreviousDayButton_Click(object sender, System.EventArgs e)
        {
            using (PrmCursor cursor = new PrmCursor(ParentForm))
            {
                _displayBeginDay = (short)(_displayBeginDay - 7);
                _displayEndDay = Convert.ToInt16(_displayBeginDay + 6);
                if (_displayEndDay > _calendarTemplateHead.NumDays)
                {
                    _displayEndDay = _calendarTemplateHead.NumDays;
                }
                SetButtonEnableState();
                DrawWebPage();
            }
        }

        /// <summary>
        /// Any change of date in the toolbar triggers a full redraw.
        /// </summary>
        private void FindStartingDate_SelectionChanged(object sender, EventArgs e)
        {
            DrawWebPage();
        }
        #endregion

        #region Properties
        private short DisplayBeginDay
        {
            get { return _displayBeginDay; }
            set { _displayBeginDay = value; }
        }
        private short DisplayEndDay
        {
            get { return _displayEndDay; }
            set { _displayEndDay = value; }
        }
        /// <summary>
        /// Falls back to today's date until the toolbar has been created.
        /// </summary>
        private DateTime StartingDate
        {
            get { return (_calendarTemplateToolBar != null) ? _calendarTemplateToolBar.FindStartingDate.DateTimeValue : DateTime.Today; }
        }
        public bool Display24HoursView
        {
            get { return _display24HourView; }
        }
        /// <summary>
        /// Always false.
        /// </summary>
        public bool DefaultColorScheme
        {
            get { return false; }
        }

        /// <summary>
        /// The head's slot interval as an int; the same value sets the default length of a new
        /// slot.
        /// </summary>
        public int DisplayInterval
        {
            get { return Convert.ToInt32(_calendarTemplateHead.DisplayInterval); }
        }
        #endregion
    }
}
