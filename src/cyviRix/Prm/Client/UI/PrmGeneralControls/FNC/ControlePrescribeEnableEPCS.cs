using System.Windows.Forms;
using cyviRix.EPCS;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The signing page that enables a provider's EPCS (electronic prescribing of controlled
    /// substances); its browser shows the page of the ePrescribeEnableEPCS handler.
    /// </summary>
    public class ControlePrescribeEnableEPCS : PrmUserControl
    {
        /// <summary>
        /// The page for <paramref name="targetProvider"/> with the email and DEA number given, in
        /// <paramref name="form"/> (a PrmDOForm registers the handler for disposal).
        /// </summary>
        public ControlePrescribeEnableEPCS(PrmForm form, Provider targetProvider, string email, string deaNumber)
        {
            TargetProvider = targetProvider;
            Email = email;
            DEANumber = deaNumber;
            EPCSNetSignerVouch = new EPCSNet();
            EPCSNetSignerProvider = new EPCSNet();
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill };
            Controls.Add(Browser);
            PrmDOForm doForm = form as PrmDOForm;
            Browser.AddExternalHandler(doForm != null ? new ePrescribeEnableEPCS(doForm, Browser) : new ePrescribeEnableEPCS(form, Browser));
        }

        /// <summary>The browser showing the signing page.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The provider whose EPCS is enabled.</summary>
        public Provider TargetProvider { get; private set; }

        /// <summary>The provider's email.</summary>
        public string Email { get; private set; }

        /// <summary>The provider's DEA number.</summary>
        public string DEANumber { get; private set; }

        /// <summary>The signature of the user who vouches for the provider.</summary>
        public EPCSNet EPCSNetSignerVouch { get; private set; }

        /// <summary>The provider's own signature.</summary>
        public EPCSNet EPCSNetSignerProvider { get; private set; }
    }
}
