using cyviRix.Prm.Client.UI.Mobile.RoutingClasses;

namespace cyviRix.Prm.Client.UI.Mobile.PatientInformation
{
    /// <summary>The patient information page of the mobile service, on a patient's appointment, visit or account.</summary>
    public class MobilePatientInformation : MobileRoute
    {
        private readonly OptionsDto options;

        public MobilePatientInformation(OptionsDto options)
        {
            this.options = options;
        }

        public override string Route
        {
            get { return "patientinformation/" + options.PatientUid + "/" + options.AppointmentUid + "/" + options.VisitUid + "/" + options.AccountUid; }
        }
    }
}
