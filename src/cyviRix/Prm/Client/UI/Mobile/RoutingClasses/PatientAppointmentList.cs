using System;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses
{
    /// <summary>The mobile service's list of a patient's appointments.</summary>
    public class PatientAppointmentList : MobileRoute
    {
        public override string Route
        {
            get { return "patientappointmentlist"; }
        }

        /// <summary>The patient whose appointments are listed.</summary>
        public class OptionsDto
        {
            public Guid Id { get; set; }

            public string Name { get; set; }
        }
    }
}
