/*
 * Edits one slot of a calendar template day. OnLoad fills the appointment-type list and copies the
 * slot's type and hours into the controls, and SaveData writes them back before the base save.
 * Hours are minutes after midnight, so 480 means 08:00.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// The editor of a template slot: its hours (minutes after midnight) and appointment type.
    /// </summary>
    public class ControlCalendarTemplateDaySlot : PrmDOUserControl
    {
        private readonly NumericUpDown startTime = new NumericUpDown { Name = "startTime", Maximum = 1440, Dock = DockStyle.Top };
        private readonly NumericUpDown endTime = new NumericUpDown { Name = "endTime", Maximum = 1440, Dock = DockStyle.Top };
        private readonly ComboBox appointmentType = new ComboBox { Name = "appointmentType", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Dock = DockStyle.Top };

        public ControlCalendarTemplateDaySlot()
        {
            Controls.Add(appointmentType);
            Controls.Add(endTime);
            Controls.Add(startTime);
        }

        private ListCalendarTemplateDaySlot Slot
        {
            get { return (ListCalendarTemplateDaySlot)DataObject.GO; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Every appointment type found in the control's ObjectContext is listed and shown by
            // Name through the combo's DisplayMember.
            appointmentType.Items.AddRange(new ListAppointmentTypeFactory(ObjectContext).FindAllObjects().Cast<object>().ToArray());
            // When the slot's type is not one of the listed items, no item is selected.
            appointmentType.SelectedItem = Slot.AppointmentType;
            startTime.Value = Slot.StartTime;
            endTime.Value = Slot.EndTime;
        }

        public override bool SaveData(bool refresh)
        {
            ListAppointmentType type = appointmentType.SelectedItem as ListAppointmentType;
            // With no type selected, the slot is saved with Guid.Empty as its type uid.
            Slot.AppointmentTypeUid = type == null ? Guid.Empty : type.AppointmentTypeUid;
            // The values are whole minutes from 0 to 1440, which the casts to short preserve.
            Slot.StartTime = (short)startTime.Value;
            Slot.EndTime = (short)endTime.Value;
            return base.SaveData(refresh);
        }
    }
}
