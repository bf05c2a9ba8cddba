using cyviRix.EPCS;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The signing page that revokes a provider's EPCS; its browser shows the page of the
    /// ePrescribeRevokeEPCS handler.
    /// </summary>
    public class ControlePrescribeRevokeEPCS : ControlePrescribeEPCS
    {
        /// <summary>
        /// The page for <paramref name="targetProvider"/> with the email and DEA number given, in
        /// <paramref name="form"/> (a PrmDOForm registers the handler for disposal).
        /// </summary>
        public ControlePrescribeRevokeEPCS(PrmForm form, Provider targetProvider, string email, string deaNumber)
            : base(targetProvider, email, deaNumber)
        {
            EPCSNetRevokeVouch = new EPCSNet();
            PrmDOForm doForm = form as PrmDOForm;
            Browser.AddExternalHandler(doForm != null ? new ePrescribeRevokeEPCS(doForm, Browser) : new ePrescribeRevokeEPCS(form, Browser));
        }

        /// <summary>The signature of the user who vouches for the revocation.</summary>
        public EPCSNet EPCSNetRevokeVouch { get; private set; }
    }
}
