using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Fullnote
{
    /// <summary>
    /// The host of the note composer (the composer itself is not part of this fragment): it opens
    /// on a patient's visit or appointment, on a group note, or on a new note of a type at a location.
    /// </summary>
    public class FormFullNote : PrmDOForm
    {
        public FormFullNote(Guid patientUid, Guid appointmentUid, Guid visitUid)
        {
            PatientUid = patientUid;
            AppointmentUid = appointmentUid;
            VisitUid = visitUid;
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
            toolStripContainer.ContentPanel.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Patient " + PatientUid + ", appointment " + AppointmentUid + ", visit " + VisitUid });
        }
    }
}
