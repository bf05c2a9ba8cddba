/*
 * Handles drag-and-drop of appointments between the current user's appointment clipboard and
 * calendars, and also serves the clipboard's contents as XML. A drop arrives as two strings: data
 * names the source and args names the target. ParseArgs and ParseDropArgs turn these into source
 * and target kinds, the appointment Guid, and the target calendar and time.
 * DropAppointment(string,string,int) filters and routes each drop, and for non-left-button drops
 * onto a calendar it shows a Move/Copy menu first; DropAppointment(int,...) then carries out the
 * drop. Moves and copies go through MoveAppointmenttoNewCalendar, which claims the appointment via
 * ClipboardUserUid, checks the slot with ValidateAppointment, and then saves, opens the edit
 * dialog, or rolls back. Clipboard membership is held both in CurrentUser.AppointmentClipboardList
 * and in each appointment's ClipboardUserUid claim.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Neo.Core;
using Neo.Framework;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

using cyviRix.FrameworkBO;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.Client.UI.Scheduler;

#endregion

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Handler tied to a parent form and control. Drop strings mark their source and target with
    /// the text markers "cbmain", "clipboard" and "calendar".
    /// </summary>
    public class AppointmentClipboard : ExternalHandler
    {
        #region Private Data
        /// <summary>
        /// Button codes passed with a drop. LEFTBUTTON means move and any other value means copy in
        /// MoveAppointmenttoNewCalendar; in DropAppointment(string,string,int) a non-left drop onto
        /// a calendar opens the Move/Copy menu.
        /// </summary>
        private const int LEFTBUTTON = 1;
        private const int RIGHTBUTTON = 2;

        /// <summary>
        /// Overview document: a &lt;root/&gt; element holding the exported clipboard rows. Every
        /// read of OverviewXMLString rebuilds it, while OverviewXML builds it only once.
        /// </summary>
        private XmlDocument xmlData;

        /// <summary>
        /// Created with the base handler's components and released in Dispose. The menus shown for
        /// drops are separate strips built by CreateContextMenu.
        /// </summary>
        private PrmContextMenu contextMenu;
        /// <summary>
        /// The pending drop's source and target strings. They are stored just before the Move/Copy
        /// menu is shown so that move_Click and copy_Click can replay the drop, and each new menu
        /// drop overwrites them.
        /// </summary>
        private string clipboardData;
        private string clipboardArgs;

        /// <summary>
        /// Cached slider lookup. While no slider is found this stays null and the lookup runs again
        /// on the next read.
        /// </summary>
        private ControlSliderAppointmentClipboard appointmentClipboardSlider = null;

        /// <summary>
        /// ValidateAppointment returns one of these values. MoveAppointmenttoNewCalendar saves
        /// directly on OPENTIMESLOT or a confirmed OVERBOOKOVERRIDE, refuses on NOTALLOWED, BLOCKED
        /// or OVERBOOKED, and sends every other value to the edit dialog when the slot is free.
        /// </summary>
        private enum AppointmentValidationResult {OPENTIMESLOT = 0, OVERBOOKOVERRIDE, INACTIVECALENDAR, TIMEPASSED, OFFHOURS, OVERBOOKED, BLOCKED, NOTALLOWED, ALLOCATEDCONFLICT, UNKNOWN}

        #endregion

        #region Constructor and Destrcutor
        /// <summary>
        /// components comes from the base handler, whose constructor has already run at this point.
        /// The menu draws its icons from the application-wide menu and toolbar image list.
        /// </summary>
        public AppointmentClipboard(PrmDOForm parentForm, UserControl parentControl) : base(parentForm, parentControl) 
        {
            contextMenu = new PrmContextMenu(components);

            contextMenu.ImageList = PrmApplication.ApplicationContext.MenuToolbarImageList;
        }

        /// <summary>
        /// Disposes the menu only if it is not already disposed, then lets the base release the
        /// rest.
        /// </summary>
        public override void Dispose()
        {
            if (!contextMenu.IsDisposed)
                contextMenu.Dispose();

            base.Dispose();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Looks up the enclosing ControlSliderAppointmentClipboard of ParentControl through
        /// Uty.GetParentControl and keeps the result once it is non-null.
        /// </summary>
        private ControlSliderAppointmentClipboard AppointmentClipboardSlider
        {
            get
            {
                if (appointmentClipboardSlider == null)
                    appointmentClipboardSlider = Uty.GetParentControl<ControlSliderAppointmentClipboard>(ParentControl);

                return appointmentClipboardSlider;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Resolves each Guid in the current user's clipboard list to its view row, in list order,
        /// with one FindFirst query per Guid. A null list gives an empty result.
        /// </summary>
        private IEntityObjectList<ViewFindAppointmentClipboard> GetAppointmentClipboardList(ObjectContext oc)
        {
            IEntityObjectList<ViewFindAppointmentClipboard> appointmentList = ObjectContext.EntityMapFactory.CreateEntityList<ViewFindAppointmentClipboard>();
            ViewFindAppointmentClipboardFactory factory = new ViewFindAppointmentClipboardFactory(oc);
            if (CurrentUser.AppointmentClipboardList != null)
            {
                foreach (Guid apptUid in CurrentUser.AppointmentClipboardList)
                {
                    appointmentList.Add(factory.FindFirst("AppointmentUid={0}", apptUid));
                }
            }
            return appointmentList;
        }

        /// <summary>
        /// Each call starts from a fresh &lt;root/&gt;, so earlier content is discarded. Rows are
        /// exported only when the control sits inside the clipboard slider; otherwise root stays
        /// empty. The exported document's top element is deep-imported, so root ends up with a
        /// single child holding the rows.
        /// </summary>
        private void GetOverviewAppointmentClipboard()
        {
            xmlData = new XmlDocument();
            xmlData.LoadXml("<root/>");

            ControlSliderAppointmentClipboard appointmentClipboardSlider = AppointmentClipboardSlider;
            if (appointmentClipboardSlider != null)
            {
                // A short-lived context loads the rows and is disposed once the export has been
                // copied into xmlData.
                using (ObjectContext oc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    IEntityObjectList<ViewFindAppointmentClipboard> appointmentList = GetAppointmentClipboardList(oc);
                    InterfaceExport export = new InterfaceExport();
                    XmlDocument tempXml = export.Export("ViewFindAppointmentClipboards", appointmentList);

                    xmlData.DocumentElement.AppendChild(xmlData.ImportNode(tempXml.DocumentElement, true));
                }
            }

            return;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilds the overview on every read and returns the root's inner XML, which is the
        /// exported element without the &lt;root&gt; wrapper, or an empty string when no slider is
        /// found. Any exception is returned as an &lt;error&gt; element carrying the message text
        /// instead of being thrown.
        /// </summary>
        public string OverviewXMLString
        {
            get
            {
                try
                {
                    GetOverviewAppointmentClipboard();
                    return xmlData.DocumentElement.InnerXml;
                }
                catch (Exception ex)
                {
                    return "<error>" + ex.Message + "</error>";
                }
            }
        }

        /// <summary>
        /// Builds the document only on the first read. Later reads return the cached document,
        /// which changes only when OverviewXMLString rebuilds it.
        /// </summary>
        public XmlDocument OverviewXML
        {
            get
            {
                if (xmlData == null)
                {
                    GetOverviewAppointmentClipboard();
                }
                return xmlData;
            }
        }

        /// <summary>
        /// Text that is not a Guid makes the Guid constructor throw before any access check runs.
        /// </summary>
        public bool Edit(string appointmentUid)
        {
            return Edit(new Guid(appointmentUid));
        }

        /// <summary>
        /// Returns false without opening anything when the user lacks Schedule access. Otherwise it
        /// returns the edit dialog's result, and a true result also triggers a clipboard refresh
        /// stamped with the current time.
        /// </summary>
        public bool Edit(Guid appointmentUid)
        {
            if (!PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(parentForm, "Schedule"))
            {
                return false;
            }

            bool retVal = ControlAppointmentEdit.ModifyAppointment(parentForm, appointmentUid, false);
            if (retVal)
            {
                AppointmentClipboardUtls.UpdateRefresh(Guid.Empty, DateTime.Now);
            }
            return retVal;
        }

        /// <summary>
        /// Fetches the appointment through the handler's own objectContext, not through a fresh
        /// context.
        /// </summary>
        private cyviRix.Prm.BusinessObject.Appointment ClipboardAppointment(Guid uid)
        {
            AppointmentFactory factory = new AppointmentFactory(objectContext);
            return factory.FindObject(uid);
        }

        /// <summary>
        /// Builds a new strip on each call. Move replays the stored drop as a move. The Copy entry
        /// gets one sub-item per active cancelled-type status, ordered by DisplayOrder and tagged
        /// with that status's Guid, so the original ends up with the chosen status. Cancel has no
        /// handler and only closes the menu. When no status matches, the Copy entry has no
        /// sub-items.
        /// </summary>
        private ContextMenuStrip CreateContextMenu()
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = "Move";
            menuItem.Click += new EventHandler(move_Click);
            contextMenu.Items.Add(menuItem);

            ToolStripMenuItem menuItem1 = new ToolStripMenuItem();
            menuItem1.Text = "Copy - Change status for original appointment";

            IEntityObjectList<ListAppointmentStatus> statusColl = new ListAppointmentStatusFactory(objectContext).Find("Inactive=0 and IsCanceledStatus=1");
            statusColl.Sort("DisplayOrder", SortDirection.Ascending);
            foreach (ListAppointmentStatus stat in statusColl)
            {
                menuItem = new ToolStripMenuItem();
                menuItem.Text = stat.Name;
                menuItem.Tag = stat.AppointmentStatusUid;
                menuItem.Click += new EventHandler(copy_Click);
                menuItem1.DropDownItems.Add(menuItem);
            }
            contextMenu.Items.Add(menuItem1);

            menuItem = new ToolStripMenuItem();
            menuItem.Text = "Cancel";
            contextMenu.Items.Add(menuItem);

            return contextMenu;
        }

        /// <summary>
        /// Replays the stored drop with LEFTBUTTON and no status, which makes it a move.
        /// </summary>
        private void move_Click(object sender, EventArgs e)
        {
            DropAppointment(LEFTBUTTON, clipboardData, clipboardArgs, Guid.Empty);
        }

        /// <summary>
        /// Replays the stored drop as a copy. The status Guid is read back from the Tag that
        /// CreateContextMenu set on the clicked item.
        /// </summary>
        private void copy_Click(object sender, EventArgs e)
        {
            DropAppointment(RIGHTBUTTON, clipboardData, clipboardArgs, new Guid(((ToolStripMenuItem)sender).Tag.ToString()));
        }

        /// <summary>
        /// Same lookup as ClipboardAppointment, going through the handler's objectContext.
        /// </summary>
        private cyviRix.Prm.BusinessObject.Appointment GetAppointment(Guid uid)
        {
            AppointmentFactory factory = new AppointmentFactory(objectContext);
            return factory.FindObject(uid);
        }

        /// <summary>
        /// Returns the Guid contained in the args or data string
        /// </summary>
        private Guid GetUidFromArgs(string data, string args)
        {
            // Only the appointment Guid is kept; the four direction flags are discarded.
            bool fromClipboard, fromCalendar, toClipboard, toCalendar;
            Guid apptUid;
            ParseArgs(data, args, out fromClipboard, out fromCalendar, out toClipboard, out toCalendar, out apptUid);
            return apptUid;
        }

        /// <summary>
        /// Check if the destination args contain the source appointment uid
        /// </summary>
        private bool SameSlot(string data, string args)
        {
            bool fromClipboard, fromCalendar, toClipboard, toCalendar;
            Guid apptUid;
            ParseArgs(data, args, out fromClipboard, out fromCalendar, out toClipboard, out toCalendar, out apptUid);

            // The comparison is textual: the Guid's default lowercase, hyphenated form must appear
            // somewhere in args. When it does, DropAppointment(string,string,int) treats the drop
            // as landing on itself and ignores it.
            return args.Contains(apptUid.ToString());
        }

        private void ParseArgs(string data, string args, out bool fromClipboard, out bool fromCalendar, out bool toClipboard, out bool toCalendar, out Guid apptUid)
        {
            // ParseDropArgs runs here as well, so malformed args throw even when only the Guid is
            // needed.
            DropArgs dropArgs = ParseDropArgs(args);

            // Source markers must begin data, except "#calendar", which may appear anywhere. The
            // target is the clipboard when args is empty or contains "clipboard" anywhere, and a
            // calendar only when args begins with "calendar".
            bool fromCB = !string.IsNullOrEmpty(data) && data.IndexOf("cbmain") == 0;
            fromClipboard = !string.IsNullOrEmpty(data) && data.IndexOf("clipboard") == 0;
            fromCalendar = !string.IsNullOrEmpty(data) && ((data.IndexOf("calendar") == 0) || (data.IndexOf("#calendar") >= 0));
            toClipboard = string.IsNullOrEmpty(args) || args.Contains("clipboard");
            toCalendar = !string.IsNullOrEmpty(args) && args.IndexOf("calendar") == 0;

            string uid = null;
            // A "cbmain" source also counts as a clipboard source. Its Guid is the first
            // ';'-separated piece after the six-character marker, so "cbmain<g>;rest" yields
            // "<g>". Because data starts with the marker, the marker's index in data equals its
            // index in that piece.
            if (fromCB)
            {
                fromClipboard = true;

                string[] aptuid;
                uid = Guid.Empty.ToString();
                aptuid = data.Split(';');
                if (aptuid[0].Contains("cbmain"))
                {
                    uid = aptuid[0].Substring(data.IndexOf("cbmain") + 6);
                }
            }
            else if (fromClipboard)
            {
                // Everything after the nine-character "clipboard" marker must be the Guid.
                uid = data.Substring(data.IndexOf("clipboard") + 9);
            }
            else if (fromCalendar)
            {
                // Takes the text after the first "calendar" (eight characters). For both
                // "calendar<g>" and "x#calendar<g>" this leaves "<g>".
                uid = data.Substring(data.IndexOf("calendar") + 8);
            }

            // If no source marker matched, uid is still null and the Guid constructor throws; a
            // remainder that is not a Guid throws too.
            apptUid = new Guid(uid);
        }

        /// <summary>
        /// Data is the source appointment drag from calendar or clipboard
        /// </summary>
        /// <param name="args">Destination calendar and time, or clipboard</param>
        public void DropAppointment(string data, string args, int button)
        {
            // Entry point for a raw drop. Empty input, or input lacking both a source marker and a
            // target marker, is ignored silently.
            if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(args))
                return;

            // Here a marker may sit anywhere in the text; ParseArgs is stricter about where each
            // marker must appear.
            bool dataIsApplicable = ((data.Contains("cbmain") || data.Contains("clipboard") || data.Contains("calendar")) &&
                                     (args.Contains("clipboard") || args.Contains("calendar")));

            if (!dataIsApplicable)
                return;

            // Drops onto the clipboard, and left-button drops onto a calendar, go straight to the
            // worker with no status. Other buttons leave the choice to the Move/Copy menu.
            if (!SameSlot(data, args))
            {
                // To clipboard, just drop it!
                bool toClipboard = string.IsNullOrEmpty(args) || args.Contains("clipboard");
                if (toClipboard)
                {
                    DropAppointment(button, data, args, Guid.Empty);
                }
                else
                {
                    if (button == LEFTBUTTON)
                    {
                        DropAppointment(button, data, args, Guid.Empty);
                    }
                    else
                    {
                        // The drop is parked in fields because the menu handlers run later, after
                        // this method has returned.
                        clipboardData = data;
                        clipboardArgs = args;
                        ContextMenuStrip contextMenu = CreateContextMenu();
                        // Cursor.Position is in screen coordinates while Show takes coordinates
                        // relative to the control, hence the conversion.
                        contextMenu.Show(ParentControl, ParentControl.PointToClient(Cursor.Position));
                    }
                }
            }
        }

        /// <summary>
        /// Carries out a drop and returns true whenever it gets past the first checks, even if the
        /// move or copy is later refused or cancelled by the user.
        /// </summary>
        public bool DropAppointment(int button, string data, string args, Guid statusUid)
        {
            bool fromCB = !string.IsNullOrEmpty(data) && data.IndexOf("cbmain") == 0;

            bool fromClipboard, fromCalendar, toClipboard, toCalendar;
            Guid apptUid;
            DropArgs dropArgs = ParseDropArgs(args);
            ParseArgs(data, args, out fromClipboard, out fromCalendar, out toClipboard, out toCalendar, out apptUid);

            // Refuses clipboard-to-clipboard drops, which include "cbmain" sources, and data with
            // no recognised source.
            if ((fromClipboard && toClipboard) || (fromCB && toClipboard) || (!fromClipboard && !fromCalendar && !fromCB))
                return false;

            string uid = null;
            // Extracts the Guid a second time using the same rules as ParseArgs, so both places
            // must change together.
            if (fromCB)
            {
                fromClipboard = true;
                uid = apptUid.ToString();
            }
            else if (fromClipboard)
            {
                uid = data.Substring(data.IndexOf("clipboard") + 9);
            }
            else if (fromCalendar)
            {
                uid = data.Substring(data.IndexOf("calendar") + 8);
            }

            apptUid = new Guid(uid);

            if (fromClipboard)
            {
                if (toClipboard)
                {
                    // drop on same clipboard.  Do nothing
                    return false;
                }
                else if (toCalendar)
                {
                    // Keeps the start's time of day but takes the day from ToDate. For example, a
                    // ToDate at midnight and a start of 09:30 on another day give 09:30 on the
                    // ToDate day. ToDate is added to as it stands, so any time it carries is added
                    // as well.
                    if (dropArgs.ToDate.Date != dropArgs.ToStartDateTime.Date)
                        dropArgs.ToStartDateTime = dropArgs.ToDate + dropArgs.ToStartDateTime.TimeOfDay;

                    MoveClipboardToCalendar(button, apptUid, dropArgs.ToCalendarUid, dropArgs.ToStartDateTime, dropArgs.HasAppointment, dropArgs.Blocking, statusUid);
                }
            }
            else if (fromCalendar)
            {
                // The calendar branch reads the Guid with its own rules. Replace removes every
                // "calendar" in the text.
                Guid appointmentUid;
                // A calendar source is either "...#calendar<uid>" or "calendar<uid>". The marker
                // is stripped and the rest must parse as the appointment's Guid.
                if (data.IndexOf("#calendar") >= 0)
                    appointmentUid = new Guid(data.Substring(data.IndexOf("#calendar")).Replace("#calendar", ""));
                else
                    appointmentUid = new Guid(data.Replace("calendar", ""));

                if (toClipboard)
                {
                    // Adds the calendar appointment to the clipboard; AddToClipboard reports any
                    // refusal to the user itself.
                    AddToClipboard(appointmentUid);
                }
                else if (toCalendar)
                {
                    // Same day correction as in the clipboard branch.
                    if (dropArgs.ToDate.Date != dropArgs.ToStartDateTime.Date)
                        dropArgs.ToStartDateTime = dropArgs.ToDate + dropArgs.ToStartDateTime.TimeOfDay;

                    // Unlike the clipboard path, no general Appointment notification follows this
                    // call.
                    MoveAppointmenttoNewCalendar(button, appointmentUid, dropArgs.ToCalendarUid, dropArgs.ToStartDateTime, dropArgs.HasAppointment, dropArgs.Blocking, statusUid);
                }
            }
            return true;
        }

        public bool CopyCalendarToClipboard(string suid)
        {
            // Returns true whatever AddToClipboard decides.
            AddToClipboard(new Guid(suid));
            return true;
        }

        /// <summary>
        /// Returns true only for a non-null appointment claimed by another user, and in that case
        /// shows that person's name. An unclaimed or self-claimed appointment gives false with no
        /// message.
        /// </summary>
        public static bool AppointmentInClipboard(cyviRix.Prm.BusinessObject.Appointment appt)
        {
            bool retVal = false;

            if (appt != null)
            {
                if (appt.ClipboardUserUid != Guid.Empty && appt.ClipboardUserUid != PrmApplication.RuntimeContext.CurrentUserGuid)
                {
                    Person person = new PersonFactory(appt.Context).FindObject(appt.ClipboardUserUid);
                    MessageBox.Show("Appointment is already in " + person.Name + "'s clipboard.", "Appointment Clipboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retVal = true;
                }
            }

            return retVal;
        }

        public void RemoveFromClipboard(string suid)
        {
            // Parses the Guid here; AppointmentClipboardUtls does the actual removal.
            AppointmentClipboardUtls.RemoveFromClipboard(new Guid(suid));
        }

        /// <summary>
        /// Splits args on ';'. With a single segment only First is filled, leaving Guid.Empty,
        /// DateTime.MinValue and false elsewhere. With more segments it expects eight, in the order
        /// marker; calendar Guid; appointment type Guid; date; start; DebugCode; hasAppointment;
        /// blocking. Fewer than eight throw IndexOutOfRangeException, and bad Guid or date text
        /// throws as well. DateTime.Parse uses the current culture.
        /// </summary>
        private DropArgs ParseDropArgs(string args)
        {
            DropArgs retVal = new DropArgs();
            if (!string.IsNullOrEmpty(args))
            {
                string[] parts = args.Split(';');
                retVal.First = parts[0];

                if (parts.Length > 1)
                {
                    retVal.ToCalendarUid = new Guid(parts[1]);
                    retVal.AppointmentTypeUid = new Guid(parts[2]);
                    retVal.ToDate = DateTime.Parse(parts[3]);
                    retVal.ToStartDateTime = DateTime.Parse(parts[4]);
                    retVal.DebugCode = parts[5];
                    retVal.HasAppointment = parts[6].Equals("1");
                    retVal.Blocking = parts[7].Equals("1");
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns false only for an appointment with a cancelled status. An appointment already in
        /// the list, or one claimed by another user (reported by AppointmentInClipboard), is left
        /// unchanged and the method still returns true.
        /// </summary>
        private bool AddToClipboard(Guid appointmentUid)
        {
            if (CurrentUser.AppointmentClipboardList == null)
            {
                CurrentUser.AppointmentClipboardList = new List<Guid>();
            }

            if (!CurrentUser.AppointmentClipboardList.Contains(appointmentUid))
            {
                using (ObjectContext oc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    cyviRix.Prm.BusinessObject.Appointment appt = new AppointmentFactory(oc).FindFirst("AppointmentUid={0}", appointmentUid);
                    // The status check runs on a fresh load from a new context, not on the
                    // handler's objectContext.
                    if (appt.AppointmentStatus.IsCanceledStatus)
                    {
                        MessageBox.Show("Appointment that is cancelled or has a cancelled status cannot be added to the appointment clipboard. " +
                                        "Please change the appointment status then try again.", "Appointment Clipboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    else
                    {
                        if (!AppointmentInClipboard(appt))
                        {
                            // The claim on the appointment and its Guid in the user's list are set
                            // together. The claim is persisted by the SaveChanges on oc.
                            appt.ClipboardUserUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                            CurrentUser.AppointmentClipboardList.Add(appt.AppointmentUid);

                            AppointmentClipboardUtls.UpdateRefresh(Guid.Empty, DateTime.Now);
                            oc.SaveChanges();
                            // A count of 1 means the list has just gone from empty to one entry,
                            // and only then are clipboard view listeners notified.
                            if (CurrentUser.AppointmentClipboardList.Count == 1)
                            {
                                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), Guid.Empty);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Overlap test with open ends. An existing 10:00–10:30 appointment blocks a 30-minute drop
        /// at 10:15, because 10:00 &lt; 10:45 and 10:30 &gt; 10:15, but one ending exactly at 10:15
        /// does not. The dropped appointment itself is excluded by its Guid.
        /// </summary>
        private bool SlotIsOpen(cyviRix.Prm.BusinessObject.Appointment appointment, Guid calendarUid, DateTime startDateTime, int duration)
        {
            DateTime endDateTime = startDateTime.AddMinutes(duration);
            // Only saved appointments count: the drop's own copy in appointment.Context is not one.
            using (ObjectContext saved = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
            IEntityObjectList<cyviRix.Prm.BusinessObject.Appointment> apptColl = new AppointmentFactory(saved).Find("StartDateTime<{1} and EndDateTime>{0} and " +
                                                                                                       "CalendarUid={2} and AppointmentUid!={3}", startDateTime, endDateTime, calendarUid, appointment.AppointmentUid);
            return (apptColl == null || apptColl.Count == 0);
            }
        }

        /// <summary>
        /// Only sets the three fields; the caller's save or edit dialog persists them.
        /// </summary>
        private void ChangeProvidersServiceSite(cyviRix.Prm.BusinessObject.Appointment appt, Guid renderingProviderUid, Guid billingProviderUid, Guid serviceSiteUid)
        {
            appt.ProviderUid = renderingProviderUid;
            appt.BillingProviderUid = billingProviderUid;
            appt.ServiceSiteUid = serviceSiteUid;
        }

        /// <summary>
        /// Moves the appointment (left button) or copies it to the target calendar and time. A copy
        /// sets the original's status to statusUid. It returns false only when the user cancels the
        /// provider and service site question.
        /// </summary>
        private bool MoveAppointmenttoNewCalendar(int button, Guid fromAppointmentUid, Guid toCalendarUid, DateTime toStartDateTime, bool hasAppt, bool blocked, Guid statusUid)
        {
            // All loads and saves below go through this fresh context. The only exception is the
            // default status lookup, which uses the handler's objectContext.
            using (ObjectContext oc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                ListCalendar toCalendar = new ListCalendarFactory(oc).FindObject(toCalendarUid);
                AppointmentFactory factory = new AppointmentFactory(oc);
                cyviRix.Prm.BusinessObject.Appointment fromAppt = factory.FindObject(fromAppointmentUid);

                Guid calendarFromUid = fromAppt.CalendarUid;
                // True when the calendar or the start changes. The guard below tests the same
                // condition, so inside that guard isMove is always true.
                bool isMove = fromAppt.CalendarUid != toCalendarUid || fromAppt.StartDateTime != toStartDateTime;

                int duration = fromAppt.Duration;
                // True when the target already has an appointment and its calendar allows only
                // one. It is passed as ValidateAppointment's overBooked argument, which returns
                // OVERBOOKED for it.
                bool overbooked = hasAppt && toCalendar.BookingLevel == (int)BookingLevels.OnlyAllowOne;
                bool isCalendarChange = (calendarFromUid != toCalendarUid);

                bool changeProviderServiceSite = false;
                Guid renderingProviderUid = Guid.Empty;
                Guid billingProviderUid = Guid.Empty;
                Guid serviceSiteUid = Guid.Empty;
                // When neither the calendar nor the start changes, nothing is touched and the
                // method still returns true.
                if (fromAppt.StartDateTime != toStartDateTime || isCalendarChange) // move or copy, so new appointment
                {
                    string moveCopy = (button == LEFTBUTTON ? "Move" : "Copy");
                    string movingCopying = (button == LEFTBUTTON ? "Moving" : "Copying");

                    if (isCalendarChange)
                    {
                        // On a calendar change, the target calendar's default providers and
                        // service site are offered as replacements. Every row here is read
                        // straight from the database.
                        ListCalendar fromCalendar = oc.GetObjectFromTable<ListCalendar>(calendarFromUid, ObjectContext.LoadRules.FromDB);
                        ViewProvider fromRenderingProvider = oc.GetObjectFromTable<ViewProvider>(fromAppt.ProviderUid, ObjectContext.LoadRules.FromDB);
                        ViewProvider fromBillingProvider = oc.GetObjectFromTable<ViewProvider>(fromAppt.BillingProviderUid, ObjectContext.LoadRules.FromDB);
                        ListServiceSite fromServiceSite = oc.GetObjectFromTable<ListServiceSite>(fromAppt.ServiceSiteUid, ObjectContext.LoadRules.FromDB);
                        ListCalendar toCalendar1 = oc.GetObjectFromTable<ListCalendar>(toCalendarUid, ObjectContext.LoadRules.FromDB);

                        ViewProvider defaultCalendarProvider = null;
                        ViewProvider defaultCalendarBillingProvider = null;
                        // The billing default is the default provider's own default billing
                        // provider, or the provider itself when none is set. With no default
                        // provider both stay null and their Guids stay empty.
                        if (toCalendar1.DefaultProvider != null)
                        {
                            defaultCalendarProvider = oc.GetObjectFromTable<ViewProvider>(toCalendar1.DefaultProviderUid, ObjectContext.LoadRules.FromDB);

                            // Not all Providers entries have a default billing provider, accomodate this.
                            if (toCalendar1.DefaultProvider.DefaultBillingProviderUid != Guid.Empty)
                            {
                                defaultCalendarBillingProvider = oc.GetObjectFromTable<ViewProvider>(toCalendar1.DefaultProvider.DefaultBillingProviderUid, ObjectContext.LoadRules.FromDB);
                            }
                            else
                            {
                                defaultCalendarBillingProvider = oc.GetObjectFromTable<ViewProvider>(toCalendar1.DefaultProviderUid, ObjectContext.LoadRules.FromDB);
                            }
                        }
                        ListServiceSite defaultCalendarServiceSite = oc.GetObjectFromTable<ListServiceSite>(toCalendar1.DefaultServiceSiteUid, ObjectContext.LoadRules.FromDB);

                        // The prompt is triggered by comparing the two calendars' default
                        // providers, not the appointment's current provider.
                        bool differentRenderingProvider = fromCalendar.DefaultProviderUid != toCalendar1.DefaultProviderUid;
                        // True whenever the appointment's site differs from the target's default
                        // site, including when exactly one of the two is empty.
                        bool differentServiceSite = (fromAppt.ServiceSiteUid != toCalendar1.DefaultServiceSiteUid ||
                                                    (fromAppt.ServiceSiteUid == Guid.Empty && toCalendar1.DefaultServiceSiteUid != Guid.Empty) ||
                                                    (fromAppt.ServiceSiteUid != Guid.Empty && toCalendar1.DefaultServiceSiteUid == Guid.Empty));
                        
                        if (defaultCalendarProvider != null)
                            renderingProviderUid = defaultCalendarProvider.PersonUid;

                        if (defaultCalendarBillingProvider != null)
                            billingProviderUid = defaultCalendarBillingProvider.PersonUid;

                        if (defaultCalendarServiceSite != null)
                            serviceSiteUid = defaultCalendarServiceSite.ServiceSiteUid;

                        if (differentRenderingProvider || differentServiceSite)
                        {
                            DialogResult providerChangeResult = MessageBox.Show("Do you want to change the Providers and/or Service Site?" + "\r\n\r\n" +
                                                      "Original:" + "\r\n" +
                                                      "    Rendering Provider: " + (fromRenderingProvider != null ? fromRenderingProvider.FullName : "NA") + "\r\n" +
                                                      "    Billing Provider: " + (fromBillingProvider != null ? fromBillingProvider.FullName : "NA") + "\r\n" +
                                                      "    Service Site: " + (fromServiceSite != null ? fromServiceSite.Name : "NA") + "\r\n" +
                                                      "\r\n" +
                                                      "New:" + "\r\n" +
                                                      "    Rendering Provider: " + (defaultCalendarProvider != null ? defaultCalendarProvider.FullName : "NA") + "\r\n" +
                                                      "    Billing Provider: " + (defaultCalendarBillingProvider != null ? defaultCalendarBillingProvider.FullName : "NA") + "\r\n" +
                                                      "    Service Site: " + (defaultCalendarServiceSite != null ? defaultCalendarServiceSite.Name : "NA") + "\r\n" +
                                                      "\r\n" +
                                                      "Select YES to change Providers/Service Site." + "\r\n" +
                                                      "Select NO to keep original Providers/Service Site." + "\r\n" +
                                                      "Select CANCEL to cancel changes.",
                                                      moveCopy + " Appointment, Providers/Service Site Change",
                                                      MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                            // Cancel returns false before the claim below is taken, so nothing has
                            // been saved yet.
                            if (providerChangeResult == DialogResult.Cancel)
                            {
                                return false;
                            }
                            changeProviderServiceSite = providerChangeResult == DialogResult.Yes;
                        }
                    }

                    // Claims the original for the current user and saves at once. The earlier
                    // claim is kept so that a failed drop can hand it back.
                    Guid claimedBefore = fromAppt.ClipboardUserUid;
                    fromAppt.ClipboardUserUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                    fromAppt.Context.SaveChanges();

                    bool changeSaved = false;
                    // Set before cloning so the clone lands on the target calendar. A copy later
                    // points the original back to calendarFromUid, while a move keeps the new
                    // calendar.
                    fromAppt.CalendarUid = toCalendarUid;

                    cyviRix.Prm.BusinessObject.Appointment newAppointment = (cyviRix.Prm.BusinessObject.Appointment)fromAppt.Clone();
                    newAppointment.StartDateTime = toStartDateTime;
                    newAppointment.EndDateTime = toStartDateTime.AddMinutes(duration);
                    // The claim is the original's; a copy is on nobody's clipboard.
                    newAppointment.ClipboardUserUid = Guid.Empty;
                    // The clone carries the target time and calendar, so validation sees the
                    // appointment as it would be after the drop.
                    AppointmentValidationResult result = ValidateAppointment(newAppointment, fromAppointmentUid, toCalendarUid, toStartDateTime, hasAppt, blocked, overbooked);
                    if (result == AppointmentValidationResult.NOTALLOWED)
                    {
                        MessageBox.Show(movingCopying + " appointment to the new time slot is not allowed.", moveCopy + " Appointment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (result == AppointmentValidationResult.BLOCKED)
                    {
                        MessageBox.Show("Cannot " + moveCopy + " appointment to a blocked time that does not allow blocking override.", moveCopy + " Appointment ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (result == AppointmentValidationResult.OVERBOOKED)
                    {
                        MessageBox.Show("Cannot " + moveCopy + " appointment to a time that does not allow overbooking.", moveCopy + " Appointment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (result == AppointmentValidationResult.OPENTIMESLOT ||
                            (result == AppointmentValidationResult.OVERBOOKOVERRIDE &&
                            MessageBox.Show("You are " + movingCopying + " appointment to a time slot with existing appointment(s). Are you sure you want to " + moveCopy + " this appointment?", "Confirm Appointment " + moveCopy,
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes))
                    {
                        // Direct save path. A move discards the clone and shifts the original; a
                        // copy keeps the clone at the new time and leaves the original on its own
                        // calendar with the chosen status.
                        if (button == LEFTBUTTON)
                        {
                            newAppointment.Delete(); // delete appointment that we created for the drop, we don't want this one.
                            fromAppt.StartDateTime = toStartDateTime;
                            fromAppt.EndDateTime = toStartDateTime.AddMinutes(duration);

                            // If changeProviderServiceSite, then change the originals for Move operation.
                            if (changeProviderServiceSite)
                            {
                                ChangeProvidersServiceSite(fromAppt, renderingProviderUid, billingProviderUid, serviceSiteUid);
                            }
                        }
                        else
                        {
                            if (statusUid == Guid.Empty)
                            {
                                // With no status picked from the menu, the original gets the
                                // status named Scheduled.
                                statusUid = new ListAppointmentStatusFactory(objectContext).FindFirst("Name={0}", "Scheduled").AppointmentStatusUid;
                            }
                            fromAppt.CalendarUid = calendarFromUid;
                            fromAppt.AppointmentStatusUid = statusUid;

                            if (isCalendarChange & changeProviderServiceSite)
                            {
                                ChangeProvidersServiceSite(newAppointment, renderingProviderUid, billingProviderUid, serviceSiteUid);
                            }
                        }

                        // Saves the original and the clone together in oc.
                        oc.SaveChanges();
                        changeSaved = true;

                        //Unhighlight because an entry has been changed so do not send null
                        PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), calendarFromUid, fromAppt.StartDateTime);
                        // After a move the original's start already equals toStartDateTime, so
                        // both notifications carry the new time.
                        PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), toCalendarUid, toStartDateTime);
                        AppointmentClipboardUtls.RemoveFromClipboard(fromAppointmentUid);
                    }
                    else if (result != AppointmentValidationResult.OVERBOOKOVERRIDE)
                    {
                        // Reached for INACTIVECALENDAR, TIMEPASSED, OFFHOURS, ALLOCATEDCONFLICT
                        // and UNKNOWN. If the saved appointments leave the slot free, the edit
                        // dialog decides the outcome instead of a direct save.
                        if (isMove)
                        {
                            if (SlotIsOpen(fromAppt, toCalendarUid, toStartDateTime, duration))
                            {
                                if (button == LEFTBUTTON)
                                {
                                    newAppointment.Delete(); // delete appointment that we created for the drop, we don't want this one.
                                    fromAppt.StartDateTime = toStartDateTime;
                                    fromAppt.EndDateTime = toStartDateTime.AddMinutes(duration);

                                    // If changeProviderServiceSite, then change the original appointment for Move operation.
                                    if (isCalendarChange & changeProviderServiceSite)
                                    {
                                        ChangeProvidersServiceSite(fromAppt, renderingProviderUid, billingProviderUid, serviceSiteUid);
                                    }

                                    // The dialog's return value becomes changeSaved and drives the
                                    // save or rollback below.
                                    changeSaved = ControlAppointmentEdit.EditAppointment(parentForm, fromAppt, true);
                                }
                                else
                                {
                                    if (statusUid == Guid.Empty)
                                    {
                                        statusUid = new ListAppointmentStatusFactory(objectContext).FindFirst("Name={0}", "Scheduled").AppointmentStatusUid;
                                    }
                                    fromAppt.CalendarUid = calendarFromUid;
                                    fromAppt.AppointmentStatusUid = statusUid;

                                    if (isCalendarChange & changeProviderServiceSite)
                                    {
                                        ChangeProvidersServiceSite(newAppointment, renderingProviderUid, billingProviderUid, serviceSiteUid);
                                    }

                                    changeSaved = ControlAppointmentEdit.EditAppointment(parentForm, newAppointment, true);
                                }

                                if (changeSaved)
                                {

                                    if (button != LEFTBUTTON)
                                    {
                                        // The copy's original gets its status once more before the
                                        // context is saved.
                                        fromAppt.AppointmentStatusUid = statusUid;
                                    }
                                    oc.SaveChanges();
                                    AppointmentClipboardUtls.RemoveFromClipboard(fromAppointmentUid);
                                    //Unhighlight because an entry has been changed so do not send null
                                    PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), calendarFromUid, fromAppt.StartDateTime);
                                    PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), toCalendarUid, toStartDateTime);
                                }
                                else
                                {
                                    // A declined dialog discards the clone; the general rollback
                                    // below then undoes the remaining edits.
                                    newAppointment.Delete();
                                }
                            }
                            else
                            {
                                // On overlap nothing is changed; the claim is released below.
                                MessageBox.Show(moveCopy + " appointment that overlaps another appointment cannot be done at this time.", "Appointment Clipboard");
                            }
                        }
                    }
                    // On success, the claim taken earlier is cleared. Otherwise the clone is
                    // deleted, which also covers the OVERBOOKOVERRIDE answer No, the changes
                    // are undone and the claim is given back.
                    if (changeSaved)
                    {
                        fromAppt.ClipboardUserUid = Guid.Empty;
                        fromAppt.Context.SaveChanges();
                    }
                    else
                    {
                        newAppointment.Delete();
                        fromAppt.Context.RejectChanges();
                        fromAppt.ClipboardUserUid = claimedBefore;
                        fromAppt.Context.SaveChanges();
                    }
                }
            }
            // Also reached after a refusal or a declined dialog, so true only means the user did
            // not cancel the provider prompt.
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: inactive calendar, blocked,
        /// overbooked, a scheduled-status appointment no longer in the future, outside office
        /// hours, then template slots. hasApt is consulted only when no allocated or blocked slot
        /// covers the time.
        /// </summary>
        private AppointmentValidationResult ValidateAppointment(cyviRix.Prm.BusinessObject.Appointment appointment, Guid origApptUid, Guid toCalendarUid, DateTime toDateTime, bool hasApt, bool blocked, bool overBooked)
        {
            if (appointment.Calendar.Inactive)
                return AppointmentValidationResult.INACTIVECALENDAR;

            if (blocked)
                return AppointmentValidationResult.BLOCKED;

            if (overBooked)
                return AppointmentValidationResult.OVERBOOKED;

            if (!appointment.ScheduledInFuture && appointment.AppointmentStatus.IsScheduledStatus)
                return AppointmentValidationResult.TIMEPASSED;

            if (!appointment.ScheduledInOfficeHours)
                return AppointmentValidationResult.OFFHOURS;

            List<TemplateDaySlot> allocatedBlockedTime = ListCalendar.InAllocatedBlockedTime(appointment.Context, appointment.CalendarUid, appointment.StartDateTime, appointment.EndDateTime);
            if (allocatedBlockedTime != null && allocatedBlockedTime.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("The time you've chosen for this appointment conflicts with the following allocated/blocked slots.").AppendLine();

                bool existConflict = false;

                // Overbooking starts from the user's appointmentoverbook permission and is
                // withdrawn by any conflicting blocking slot.
                bool allowOverbook = PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(null, "appointmentoverbook", true);                
                
                foreach (TemplateDaySlot allocatedBlocked in allocatedBlockedTime)
                {
                    // A slot of another type conflicts unless a slot of the appointment's own type
                    // starts at the same time. Example: slots of type X and Y both at 09:00 with
                    // an appointment of type Y give no conflict. An X slot alone gives
                    // ALLOCATEDCONFLICT, or NOTALLOWED when it is blocking or the permission is
                    // missing.
                    if (allocatedBlocked.AppointmentTypeUid != appointment.AppointmentTypeUid)
                    {
                        bool matchingSlot = false;
                        foreach (TemplateDaySlot slot in allocatedBlockedTime)
                        {
                            if (slot.AppointmentTypeUid == appointment.AppointmentTypeUid && slot.StartTime == allocatedBlocked.StartTime)
                            {
                                matchingSlot = true;
                                break;
                            }
                                
                        }

                        if (!matchingSlot)
                        {
                            existConflict = true;

                            allowOverbook &= !allocatedBlocked.Blocking;
                            if (allocatedBlocked.Blocking)
                                builder.AppendFormat("Blocking {0} {1}", allocatedBlocked.AppointmentType, allocatedBlocked.StartDateTime.ToShortTimeString());
                            else
                                builder.AppendFormat("{0} {1}", allocatedBlocked.AppointmentType, allocatedBlocked.StartDateTime.ToShortTimeString());

                            builder.AppendLine();
                        }
                    }
                }

                // When slots exist but none conflicts, the time counts as open even if hasApt is
                // set.
                if (!existConflict)
                    return AppointmentValidationResult.OPENTIMESLOT;
                else if (!allowOverbook)
                    return AppointmentValidationResult.NOTALLOWED;
                else 
                    return AppointmentValidationResult.ALLOCATEDCONFLICT;
            }
            else if (hasApt)
                return AppointmentValidationResult.OVERBOOKOVERRIDE;
            else
                return AppointmentValidationResult.OPENTIMESLOT;
        }

        /// <summary>
        /// Returns true only when blocked is set and the appointment's type does not allow block
        /// override.
        /// </summary>
        private bool OverlapWithBlockingAppointment(cyviRix.Prm.BusinessObject.Appointment appt, Guid origApptUid, Guid toCalendarUid, DateTime toDateTime, bool blocked)
        {
            ListCalendar calendar = new ListCalendarFactory(appt.Context).FindObject(toCalendarUid);
            return (blocked && !appt.AppointmentType.AllowBlockOverride);
        }

        /// <param name="hasAppt">Alert user about overbooking</param>
        /// <param name="blocked">Prevent scheduling because block does not allow overbooking</param>
        private bool MoveClipboardToCalendar(int button, Guid appointmentUid, Guid toCalendarUid, DateTime toStartDateTime, bool hasAppt, bool blocked, Guid statusUid)
        {
            // Clipboard sources go through the same worker as calendar sources; only the
            // notification that follows differs.
            bool retVal = MoveAppointmenttoNewCalendar(button, appointmentUid, toCalendarUid, toStartDateTime, hasAppt, blocked, statusUid);
            if (retVal)
            {
                // Appointment listeners are notified with no uid only when
                // MoveAppointmenttoNewCalendar returns true (false when the user cancelled).
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(cyviRix.Prm.BusinessObject.Appointment), Guid.Empty);
            }
            return retVal;
        }

        /// <summary>
        /// Returns null unless the Guid is in the current user's clipboard list. Otherwise the
        /// appointment is reloaded from the database through objectContext.
        /// </summary>
        private cyviRix.Prm.BusinessObject.Appointment GetAppointmentFromClipboard(Guid appointmentUid)
        {
            cyviRix.Prm.BusinessObject.Appointment appointment = null;
            if (CurrentUser.AppointmentClipboardList != null && CurrentUser.AppointmentClipboardList.Contains(appointmentUid))
            {
                appointment = objectContext.GetObjectFromTable<cyviRix.Prm.BusinessObject.Appointment>(appointmentUid, ObjectContext.LoadRules.FromDB);
            }
            return appointment;
        }
        #endregion

        // Parsed values of the drop parameters.
        private struct DropArgs
        {
            /// <summary>
            /// Text before the first ';', such as the target marker.
            /// </summary>
            public string First;
            /// <summary>
            /// The second segment is the target calendar and the third the appointment type; both
            /// are Guid.Empty when args has a single segment.
            /// </summary>
            public Guid ToCalendarUid;
            public Guid AppointmentTypeUid;
            /// <summary>
            /// ToDate supplies the day and ToStartDateTime the time of day, combined by the day
            /// correction in DropAppointment(int,...).
            /// </summary>
            public DateTime ToDate;
            public DateTime ToStartDateTime;
            /// <summary>
            /// Each flag is true only for the exact text "1".
            /// </summary>
            public bool HasAppointment;
            public bool Blocking;
            /// <summary>
            /// Sixth segment, kept as text.
            /// </summary>
            public string DebugCode;
        }
    }
}
