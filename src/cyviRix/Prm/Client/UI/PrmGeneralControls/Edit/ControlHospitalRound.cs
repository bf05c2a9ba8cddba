/*
 * Edits a HospitalRound record through a two-column table of captions and fields. LoadDataObject
 * must run before SaveData, since it sets the record that SaveData writes. It fills the fields,
 * turning DB nulls into today's date or an unchecked discharge box, then clears Modified, which
 * any field's change event sets again. SaveData writes dates without their time, stores an
 * unchecked discharge as DBNull and leaves the saving itself to the base class.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>Edits a patient's stay at another site: admit and discharge dates, location and notes.</summary>
    public class ControlHospitalRound : PrmDOUserControl
    {
        private readonly DateTimePicker pickerAdmitDate = new DateTimePicker { Name = "pickerAdmitDate", Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker pickerDischargeDate = new DateTimePicker { Name = "pickerDischargeDate", Format = DateTimePickerFormat.Short, ShowCheckBox = true };
        private readonly TextBox textLocation = new TextBox { Name = "textLocation", Width = 260 };
        private readonly TextBox textNotes = new TextBox { Name = "textNotes", Width = 260, Height = 80, Multiline = true };
        private HospitalRound hospitalRound;

        public ControlHospitalRound()
        {
            Name = "ControlHospitalRound";
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            AddRow(layout, "Admitted", pickerAdmitDate);
            AddRow(layout, "Discharged", pickerDischargeDate);
            AddRow(layout, "Location", textLocation);
            AddRow(layout, "Notes", textNotes);
            Controls.Add(layout);
            // One handler marks the control modified on any field change; the changes made while
            // loading fire it too, which is why LoadDataObject clears Modified at its end.
            EventHandler changed = (sender, e) => Modified = true;
            pickerAdmitDate.ValueChanged += changed;
            pickerDischargeDate.ValueChanged += changed;
            textLocation.TextChanged += changed;
            textNotes.TextChanged += changed;
        }

        /// <summary>The stay edited.</summary>
        public HospitalRound HospitalRound
        {
            get { return hospitalRound; }
        }

        public override void LoadDataObject(EntityObject dataObject)
        {
            hospitalRound = (HospitalRound)dataObject;
            // A null admit date shows today, so saving without touching the field stores today as
            // the admit date.
            pickerAdmitDate.Value = hospitalRound.IsDBNullValue("AdmitDate") ? DateTime.Today : hospitalRound.AdmitDate;
            // Checked is set first because the next line reads it to choose between the stored
            // date and today.
            pickerDischargeDate.Checked = !hospitalRound.IsDBNullValue("DischargeDate");
            pickerDischargeDate.Value = pickerDischargeDate.Checked ? hospitalRound.DischargeDate : DateTime.Today;
            textLocation.Text = hospitalRound.Location;
            textNotes.Text = hospitalRound.Notes;
            Modified = false;
        }

        /// <summary>Writes the fields into the stay and saves it.</summary>
        public override bool SaveData(bool refresh)
        {
            // Date drops the time of day, e.g. a picker value of 3:45 PM saves as midnight of that
            // day.
            hospitalRound.AdmitDate = pickerAdmitDate.Value.Date;
            if (pickerDischargeDate.Checked)
            {
                hospitalRound.DischargeDate = pickerDischargeDate.Value.Date;
            }
            else
            {
                // The value goes straight into the row, bypassing the typed property, so the
                // column becomes null.
                hospitalRound.Row["DischargeDate"] = DBNull.Value;
            }
            hospitalRound.Location = textLocation.Text;
            hospitalRound.Notes = textNotes.Text;
            return base.SaveData(refresh);
        }

        /// <summary>
        /// Each call fills one row: the caption lands in the first column and the field in the
        /// second, since the table has two columns.
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, string caption, Control field)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(field);
        }
    }
}
