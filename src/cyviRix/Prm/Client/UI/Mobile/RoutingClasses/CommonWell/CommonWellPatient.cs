using System;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses.CommonWell
{
    /// <summary>The mobile service's page of a patient's records at CommonWell (the exchange itself is outside this fragment).</summary>
    public class CommonWellPatient : MobileRoute
    {
        public override string Route
        {
            get { return "commonwell"; }
        }

        /// <summary>The patient, and the user who looks.</summary>
        public class OptionsDto
        {
            public Guid PatientUid { get; set; }

            public Guid? UserUid { get; set; }
        }
    }
}
