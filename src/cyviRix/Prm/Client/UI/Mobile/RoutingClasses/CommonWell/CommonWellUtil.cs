using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses.CommonWell
{
    /// <summary>A patient's records at the CommonWell exchange, looked up in the mobile service's CommonWell page.</summary>
    public static class CommonWellUtil
    {
        /// <summary>True when the CommonWell page opens for the patient: it does for every patient (the page asks for the patient's enrolment itself).</summary>
        public static bool WillCommonWellUIOpen(Guid patientUid)
        {
            return true;
        }

        /// <summary>Opens the CommonWell page of the patient for the user.</summary>
        public static void OpenCommonWell(Form owner, Guid patientUid, Guid? userUid)
        {
            ControlMobileBrowser.Start(owner as PrmForm, EmbeddedBrowserEngine.Chrome, "CommonWell",
                new object[] { new CommonWellPatient.OptionsDto { PatientUid = patientUid, UserUid = userUid } });
        }
    }
}
