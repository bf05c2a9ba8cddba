using System;

namespace cyviRix.Prm.Client.UI.Mobile.PatientInformation
{
    /// <summary>What the patient information page opens on.</summary>
    public class OptionsDto
    {
        public Guid PatientUid { get; set; }

        public Guid AppointmentUid { get; set; }

        public Guid VisitUid { get; set; }

        public Guid AccountUid { get; set; }
    }
}
