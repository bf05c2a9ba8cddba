using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// The calendars chosen for the schedule, by name; each item's Tag is the calendar's slot length.
    /// </summary>
    public class FindTextControl : TextBox
    {
        public FindTextControl()
        {
            ReadOnly = true;
            SelectedItems = new SelectedItemsCollection();
        }

        /// <summary>Raised when the user chooses other calendars.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>The calendars chosen.</summary>
        public SelectedItemsCollection SelectedItems { get; private set; }

        /// <summary>The first calendar chosen; Guid.Empty when none.</summary>
        public Guid SelectedGuid
        {
            get { return SelectedItems.Count == 0 ? Guid.Empty : SelectedItems.Item(0).GuidKey; }
        }

        /// <summary>The calendars chosen, in order.</summary>
        public Guid[] SelectedGuids
        {
            get { return SelectedItems.GetGuidList().Cast<Guid>().ToArray(); }
        }

        /// <summary>Chooses the calendars (unknown ones are left out); raises no SelectionChanged.</summary>
        public void LoadData(Guid[] calendarUids)
        {
            SelectedItems.Clear();
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                foreach (Guid uid in calendarUids)
                {
                    ListCalendar calendar = new ListCalendarFactory(context).FindObject(uid);
                    if (calendar != null)
                    {
                        SelectedItems.Add(new SelectedItem(uid, calendar.Name, calendar.DisplayInterval));
                    }
                }
            }
            Refresh();
        }

        /// <summary>The user chooses the calendars.</summary>
        public void Choose(Guid[] calendarUids)
        {
            LoadData(calendarUids);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the names of the calendars chosen.</summary>
        public override void Refresh()
        {
            Text = string.Join(", ", SelectedItems.Cast<SelectedItem>().Select(i => i.Text));
            base.Refresh();
        }
    }
}
