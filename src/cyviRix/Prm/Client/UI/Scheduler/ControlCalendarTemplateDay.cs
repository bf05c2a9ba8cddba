/*
 * Edits one day of a calendar template. OnLoad copies the day's open flag and hours into the
 * controls, and SaveData writes them back before the base save. Hours are minutes after midnight,
 * so 480 means 08:00.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// The editor of a template day: open or not, and its hours (minutes after midnight).
    /// </summary>
    public class ControlCalendarTemplateDay : PrmDOUserControl
    {
        private readonly CheckBox isOpen = new CheckBox { Name = "isOpen", Text = "Open", Dock = DockStyle.Top };
        private readonly NumericUpDown startTime = new NumericUpDown { Name = "startTime", Maximum = 1440, Dock = DockStyle.Top };
        private readonly NumericUpDown endTime = new NumericUpDown { Name = "endTime", Maximum = 1440, Dock = DockStyle.Top };

        public ControlCalendarTemplateDay()
        {
            Controls.Add(endTime);
            Controls.Add(startTime);
            Controls.Add(isOpen);
        }

        /// <summary>
        /// The edited day is the object behind DataObject, cast again on every access.
        /// </summary>
        private ListCalendarTemplateDay Day
        {
            get { return (ListCalendarTemplateDay)DataObject.GO; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            isOpen.Checked = Day.IsOpen;
            // A database null start or end time falls back to the template head's value. Because
            // SaveData writes both fields, the day then stores that value explicitly.
            startTime.Value = Day.IsDBNullValue("StartTime") ? Day.CalendarTemplateHead.StartTime : Day.StartTime;
            endTime.Value = Day.IsDBNullValue("EndTime") ? Day.CalendarTemplateHead.EndTime : Day.EndTime;
        }

        public override bool SaveData(bool refresh)
        {
            Day.IsOpen = isOpen.Checked;
            // The 1440 maximum keeps each value within a short.
            Day.StartTime = (short)startTime.Value;
            Day.EndTime = (short)endTime.Value;
            return base.SaveData(refresh);
        }
    }
}
