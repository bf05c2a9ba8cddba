using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// A signing page for a provider's EPCS (electronic prescribing of controlled substances): the
    /// browser that shows the page, and the provider, email and DEA number it is for.
    /// </summary>
    public abstract class ControlePrescribeEPCS : PrmUserControl
    {
        protected ControlePrescribeEPCS(Provider targetProvider, string email, string deaNumber)
        {
            TargetProvider = targetProvider;
            Email = email;
            DEANumber = deaNumber;
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill };
            Controls.Add(Browser);
        }

        /// <summary>The browser showing the signing page.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The provider whose EPCS is changed.</summary>
        public Provider TargetProvider { get; private set; }

        /// <summary>The provider's email.</summary>
        public string Email { get; private set; }

        /// <summary>The provider's DEA number.</summary>
        public string DEANumber { get; private set; }
    }
}
