using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Fullnote
{
    /// <summary>The one page summary of a patient (its content is not part of this fragment).</summary>
    public class FormOnePageSummary : PrmDOForm
    {
        public FormOnePageSummary(Guid patientUid)
        {
            PatientUid = patientUid;
            Name = "FormOnePageSummary";
            Text = "One Page Summary";
            toolStripContainer.ContentPanel.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Patient " + patientUid });
        }

        public Guid PatientUid { get; private set; }
    }
}
