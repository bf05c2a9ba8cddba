/*
 * Edits one assignment of a template to a calendar. OnLoad lists every template and shows the
 * assignment's template and start date, and SaveData writes the choice back before the base save.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// The editor of a template assignment: the template and the first day it is in force.
    /// </summary>
    public class ControlRelCalendarCalendarTemplateHead : PrmDOUserControl
    {
        private readonly ComboBox template = new ComboBox { Name = "template", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Dock = DockStyle.Top };
        private readonly DateTimePicker startDate = new DateTimePicker { Name = "startDate", Format = DateTimePickerFormat.Short, Dock = DockStyle.Top };

        public ControlRelCalendarCalendarTemplateHead()
        {
            Controls.Add(startDate);
            Controls.Add(template);
        }

        private RelCalendarCalendarTemplateHead Relation
        {
            get { return (RelCalendarCalendarTemplateHead)DataObject.GO; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Templates come from the control's ObjectContext and are shown by Name.
            template.Items.AddRange(new ListCalendarTemplateHeadFactory(ObjectContext).FindAllObjects().Cast<object>().ToArray());
            // When the assigned template is not one of the listed items, nothing is selected, and
            // a save then stores Guid.Empty.
            template.SelectedItem = Relation.CalendarTemplateHead;
            startDate.Value = Relation.StartDate;
        }

        public override bool SaveData(bool refresh)
        {
            ListCalendarTemplateHead head = template.SelectedItem as ListCalendarTemplateHead;
            Relation.CalendarTemplateHeadUid = head == null ? Guid.Empty : head.CalendarTemplateHeadUid;
            // Only the date is kept: the picker's time of day is dropped, so the assignment starts
            // at midnight.
            Relation.StartDate = startDate.Value.Date;
            return base.SaveData(refresh);
        }
    }
}
