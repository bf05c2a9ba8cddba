using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Homepage
{
    /// <summary>The home page of the desktop, served by the mobile service.</summary>
    public class MobileHomepage : MobileRoute
    {
        public override string Route
        {
            get { return "homepage"; }
        }

        /// <summary>Starts the home page of the form's mobile browser for the user.</summary>
        public static void LaunchDesktop(Form form, Guid userUid)
        {
            foreach (ControlMobileBrowser browser in form.Controls.OfType<ControlMobileBrowser>())
            {
                browser.Start(userUid);
            }
        }
    }
}
