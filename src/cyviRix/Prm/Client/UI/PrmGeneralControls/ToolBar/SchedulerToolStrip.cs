/*
 * Builds the schedule's tool strip in a fixed left-to-right order and exposes each item through a
 * property, so the owning screen can attach its own handlers. The other members only change item
 * state. They enable the three view buttons together and keep at most one of them checked. They
 * also switch the navigation tooltips between day and week wording and mirror the clipboard's
 * state on its button. PushViewButton(string) finds items by the Name given here, so renaming an
 * item changes what that lookup finds.
 */
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar
{
    /// <summary>
    /// The schedule's tool strip: day navigation, the date and calendars shown, the views, the
    /// waiting list and clipboard sliders, print, and the start page and message center.
    /// </summary>
    public class SchedulerToolStrip : PrmToolStrip
    {
        public SchedulerToolStrip(ImageList imageList)
        {
            Name = "SchedulerToolStrip";
            ImageList = imageList;
            // Takes its Name from the button that ApplicationToolStrip.StartPageButton(false)
            // builds, so both carry the same item name; only that Name is used, and the built
            // button is not added to this strip.
            StartPageButton = new PrmToolStripButton(ApplicationToolStrip.StartPageButton(false).Name, null) { Text = "Start Page" };
            MessageCenterButton = new PrmToolStripButton("MessageCenter", null) { Text = "Message Center" };
            PreviousDayButton = new PrmToolStripButton("PreviousDay", null) { Text = "<" };
            FindDateBox = new ToolStripFindDateBox();
            NextDayButton = new PrmToolStripButton("NextDay", null) { Text = ">" };
            FindCalendar = new ToolStripFindCalendar();
            // These Names are the strings that PushViewButton(string) looks up; for example,
            // PushViewButton("WorkWeek") checks WorkWeekViewButton and unchecks the other two.
            OneDayViewButton = new PrmToolStripButton("OneDay", null) { Text = "Day" };
            WorkWeekViewButton = new PrmToolStripButton("WorkWeek", null) { Text = "Work Week" };
            WeekViewButton = new PrmToolStripButton("Week", null) { Text = "Week" };
            WaitingListButton = new PrmToolStripButton("WaitingList", null) { Text = "Waiting List" };
            // AllowDrop lets a drag land on the clipboard button; no drop handler is attached
            // here.
            AppointmentClipboardButton = new PrmToolStripButton("AppointmentClipboard", null) { Text = "Clipboard", AllowDrop = true };
            PrintScheduleButton = new PrmToolStripButton("PrintSchedule", null) { Text = "Print" };
            // The Items order is the display order.
            Items.AddRange(new ToolStripItem[] { StartPageButton, MessageCenterButton, new ToolStripSeparator(), PreviousDayButton, FindDateBox, NextDayButton, FindCalendar,
                OneDayViewButton, WorkWeekViewButton, WeekViewButton, new ToolStripSeparator(), WaitingListButton, AppointmentClipboardButton, PrintScheduleButton });
        }

        public PrmToolStripButton StartPageButton { get; private set; }

        public PrmToolStripButton MessageCenterButton { get; private set; }

        public PrmToolStripButton PreviousDayButton { get; private set; }

        public PrmToolStripButton NextDayButton { get; private set; }

        public ToolStripFindDateBox FindDateBox { get; private set; }

        public ToolStripFindCalendar FindCalendar { get; private set; }

        public PrmToolStripButton OneDayViewButton { get; private set; }

        public PrmToolStripButton WorkWeekViewButton { get; private set; }

        public PrmToolStripButton WeekViewButton { get; private set; }

        public PrmToolStripButton WaitingListButton { get; private set; }

        public PrmToolStripButton AppointmentClipboardButton { get; private set; }

        public PrmToolStripButton PrintScheduleButton { get; private set; }

        /// <summary>Enables or disables the view buttons.</summary>
        public bool ViewButtonEnabled
        {
            // Setter only; the three view buttons always receive the same enabled state.
            set
            {
                OneDayViewButton.Enabled = value;
                WorkWeekViewButton.Enabled = value;
                WeekViewButton.Enabled = value;
            }
        }

        /// <summary>Shows the view button of that name pressed.</summary>
        public void PushViewButton(string name)
        {
            // Items[name] gives null for an unknown name, which leaves every view button
            // unchecked. The name of an item that is not a PrmToolStripButton, such as
            // "FindDateBox", throws InvalidCastException at the cast.
            PushViewButton((PrmToolStripButton)Items[name]);
        }

        /// <summary>Shows the view button pressed and the others not.</summary>
        public void PushViewButton(PrmToolStripButton button)
        {
            // Each button is compared with the argument, so only the matching one is checked; null
            // or any other button clears all three.
            OneDayViewButton.Checked = button == OneDayViewButton;
            WorkWeekViewButton.Checked = button == WorkWeekViewButton;
            WeekViewButton.Checked = button == WeekViewButton;
        }

        /// <summary>Previous and next move by a week (true) or by a day.</summary>
        public void SetDateNavigationButtons(bool byWeek)
        {
            // Only the tooltips change; the buttons' step size is decided by whoever handles their
            // clicks.
            PreviousDayButton.ToolTipText = byWeek ? "Previous Week" : "Previous Day";
            NextDayButton.ToolTipText = byWeek ? "Next Week" : "Next Day";
        }

        /// <summary>Shows whether the user's clipboard holds appointments.</summary>
        public void AppointmentClipboardChecked(bool isChecked)
        {
            AppointmentClipboardButton.Checked = isChecked;
        }
    }
}
