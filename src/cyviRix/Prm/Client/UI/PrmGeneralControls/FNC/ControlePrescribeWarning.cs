using System.Collections.Generic;
using System.Windows.Forms;
using cyviRix.EPCS;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The review of a visit's prescriptions before they are sent; its browser shows the list and
    /// takes the choices made per prescription.
    /// </summary>
    public class ControlePrescribeWarning : PrmUserControl
    {
        /// <summary>
        /// A review on <paramref name="form"/> of the prescriptions in <see cref="PrescriptionList"/>.
        /// </summary>
        public ControlePrescribeWarning(PrmForm form)
        {
            PrescriptionList = new List<PrescriptionQueue>();
            EPCSNetSigner = new EPCSNetMedication();
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new ePrescribeWarning(form, Browser));
        }

        /// <summary>The browser showing the review.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The prescriptions reviewed.</summary>
        public List<PrescriptionQueue> PrescriptionList { get; private set; }

        /// <summary>The signer of the controlled-substance prescriptions.</summary>
        public EPCSNetMedication EPCSNetSigner { get; private set; }

        /// <summary>True when controlled substances are signed per prescription (EPCS Gold).</summary>
        public bool IsEPCSGoldEnabled { get; set; }

        /// <summary>The verified number the patient is texted at; null for none.</summary>
        public string PatientRxNotificationPhoneNumber { get; set; }

        /// <summary>True when the patient is texted about the prescriptions sent.</summary>
        public bool SendPatientRxNotification { get; set; }

        /// <summary>True once a prescription was switched to print.</summary>
        public bool PrintVisible { get; private set; }

        /// <summary>Offers printing: a prescription was switched to print.</summary>
        public void SetPrintVisible()
        {
            PrintVisible = true;
        }
    }
}
