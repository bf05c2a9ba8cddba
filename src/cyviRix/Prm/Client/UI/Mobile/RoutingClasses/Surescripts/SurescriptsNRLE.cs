using System;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Surescripts
{
    /// <summary>The mobile service's page of a patient's record locator at Surescripts (the network itself is outside this fragment).</summary>
    public class SurescriptsNRLE : MobileRoute
    {
        public override string Route
        {
            get { return "surescriptsnrle"; }
        }

        /// <summary>The patient, and the encounter looked up for (Guid.Empty: none).</summary>
        public class OptionsDto
        {
            public Guid PatientUid { get; set; }

            public Guid EncounterUid { get; set; }
        }
    }
}
