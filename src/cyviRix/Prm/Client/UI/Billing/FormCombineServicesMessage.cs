using System.Collections.Generic;
using cyviRix.Framework.Utility;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.Billing
{
    /// <summary>
    /// Asks to confirm combined services: its browser lists each combined procedure with the
    /// procedures combined into it, through the CombineServicesMessageHandler.
    /// </summary>
    public class FormCombineServicesMessage : PrmFormBrowser
    {
        /// <summary>
        /// The confirmation of <paramref name="combinedSuperbills"/> (kept in the form's Tag).
        /// </summary>
        public FormCombineServicesMessage(List<CombinedServicesHelper.CombinedSuperbill> combinedSuperbills)
        {
            Text = "Combine Services";
            Tag = combinedSuperbills;
            WebBrowser.AddExternalHandler(new CombineServicesMessageHandler(this, WebBrowser));
        }
    }
}
