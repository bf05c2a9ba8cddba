using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.FNC;

namespace cyviRix.Prm.Client.UI.Fullnote
{
    /// <summary>
    /// The host of the note composer (the composer itself is not part of this fragment): it opens
    /// on a patient's visit or appointment, on a group note, or on a new note of a type at a location.
    /// On a visit, its main control is the visit's note (<see cref="ControlNoteBase"/>): the note
    /// page, the Rx summary beside it and an add-in slider below; the note is saved when the
    /// window closes.
    /// </summary>
    public class FormFullNote : FormAsync
    {
        public FormFullNote(Guid patientUid, Guid appointmentUid, Guid visitUid)
        {
            PatientUid = patientUid;
            AppointmentUid = appointmentUid;
            VisitUid = visitUid;
            if (visitUid != Guid.Empty)
            {
                var note = new ControlNoteBase { Dock = DockStyle.Fill };
                note.LoadDataObject(note.ObjectContext.GetObjectFromTable<Visit>(visitUid));
                // No saved panel settings: the summary shows all its sections but the quick orders.
                var rxSummary = new ControlVisitRxSummary(note, null) { Dock = DockStyle.Right, Width = 320 };
                note.Controls.Add(rxSummary);
                rxSummary.Redraw();
                // The note template that names the slider's add-in is not part of this fragment;
                // the slider's page names the add-in's type.
                note.Controls.Add(new ControlFNCAddInSlider(this, null) { Name = "AddInSlider", Dock = DockStyle.Bottom, Height = 120 });
                MainControl = note;
            }
            Show("Note");
        }

        public FormFullNote(Guid appointmentUid)
        {
            AppointmentUid = appointmentUid;
            IsGroupNote = true;
            Show("Group Note");
        }

        public FormFullNote(Guid noteTypeUid, Guid noteUid, Guid locationUid, Guid serviceSiteUid)
        {
            NoteTypeUid = noteTypeUid;
            VisitUid = noteUid;
            LocationUid = locationUid;
            ServiceSiteUid = serviceSiteUid;
            Show("Note");
        }

        public Guid PatientUid { get; private set; }

        public Guid AppointmentUid { get; private set; }

        public Guid VisitUid { get; private set; }

        public bool IsGroupNote { get; private set; }

        public Guid NoteTypeUid { get; private set; }

        public Guid LocationUid { get; private set; }

        public Guid ServiceSiteUid { get; private set; }

        private void Show(string caption)
        {
            Name = "FormFullNote";
            Text = caption;
            toolStripContainer.ContentPanel.Controls.Add(MainControl ?? new Label { Dock = DockStyle.Fill, Text = "Patient " + PatientUid + ", appointment " + AppointmentUid + ", visit " + VisitUid });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            (MainControl as ControlNoteBase)?.SaveData(false);
            base.OnFormClosed(e);
        }
    }
}
