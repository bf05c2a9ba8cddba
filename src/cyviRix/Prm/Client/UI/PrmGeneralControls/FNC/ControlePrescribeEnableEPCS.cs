using cyviRix.EPCS;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The signing page that enables a provider's EPCS; its browser shows the page of the
    /// ePrescribeEnableEPCS handler.
    /// </summary>
    public class ControlePrescribeEnableEPCS : ControlePrescribeEPCS
    {
        /// <summary>
        /// The page for <paramref name="targetProvider"/> with the email and DEA number given, in
        /// <paramref name="form"/> (a PrmDOForm registers the handler for disposal).
        /// </summary>
        public ControlePrescribeEnableEPCS(PrmForm form, Provider targetProvider, string email, string deaNumber)
            : base(targetProvider, email, deaNumber)
        {
            EPCSNetSignerVouch = new EPCSNet();
            EPCSNetSignerProvider = new EPCSNet();
            PrmDOForm doForm = form as PrmDOForm;
            Browser.AddExternalHandler(doForm != null ? new ePrescribeEnableEPCS(doForm, Browser) : new ePrescribeEnableEPCS(form, Browser));
        }

        /// <summary>The signature of the user who vouches for the provider.</summary>
        public EPCSNet EPCSNetSignerVouch { get; private set; }

        /// <summary>The provider's own signature.</summary>
        public EPCSNet EPCSNetSignerProvider { get; private set; }
    }
}
