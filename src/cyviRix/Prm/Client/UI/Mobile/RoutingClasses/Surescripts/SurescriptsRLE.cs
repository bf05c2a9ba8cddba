using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Surescripts
{
    /// <summary>A patient's record locator at Surescripts, looked up in the mobile service's page.</summary>
    public static class SurescriptsRLE
    {
        /// <summary>True when the patient consented to the practice looking up records at Surescripts.</summary>
        public static bool CheckPatientConsent(Guid patientUid)
        {
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                var fetch = new FetchSpecification<PatientConsent>();
                fetch.Qualifier = Qualifier.Format("PatientUid = {0} AND IntegrationPartnerUid = {1} AND Consented = {2}",
                    patientUid, SystemGuid.ListIntegrationPartnerSureScriptsNRLEUid, true);
                return context.GetObject<PatientConsent>(fetch) != null;
            }
        }

        /// <summary>Opens the record locator page of the patient.</summary>
        public static void OpenSurescriptsNRLE(Form owner, Guid patientUid, Guid encounterUid)
        {
            ControlMobileBrowser.Start(owner as PrmForm, EmbeddedBrowserEngine.Chrome, "Surescripts Record Locator",
                new object[] { new SurescriptsNRLE.OptionsDto { PatientUid = patientUid, EncounterUid = encounterUid } });
        }
    }
}
