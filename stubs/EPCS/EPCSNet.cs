// Stand-in for the EPCS signing network client (electronic prescribing of controlled substances:
// two-factor signing through an outside service, not rebuilt here). It renders the signature block
// a page shows for one signer; the block says that signing is not available, and nothing is signed.
using System.Web;

namespace cyviRix.EPCS
{
    /// <summary>
    /// One signer's EPCS signature on a page.
    /// </summary>
    public class EPCSNet
    {
        /// <summary>
        /// The signature block of this signer; <paramref name="scriptObjectName"/> is the page
        /// script's name of this object (for example "cyviRix.ePrescribeRevokeEPCS.EPCSNetVouch").
        /// </summary>
        public string GenerateSignatureHTML(string scriptObjectName)
        {
            return "<div class='epcsSignature' data-signer='" + HttpUtility.HtmlAttributeEncode(scriptObjectName) + "'>" +
                   "<div class='caption'>EPCS signature</div>" +
                   "<div class='std'>The EPCS signing service is not available: nothing can be signed.</div>" +
                   "</div>";
        }
    }
}
