// Stand-in for the EPCS signing library (DEA two-factor signing of controlled-substance
// prescriptions), which no registry serves. It signs nothing: it writes the signature block and
// the per-prescription checkboxes the review page shows, with the element ids the client's code
// names, and records which prescriptions the user marks ready to sign.
using System;
using System.Collections.Generic;

namespace cyviRix.EPCS
{
    /// <summary>
    /// The EPCS signer of a visit's controlled-substance prescriptions.
    /// </summary>
    public class EPCSNetMedication
    {
        private readonly HashSet<Guid> markedReady = new HashSet<Guid>();

        /// <summary>The prescriptions marked ready to sign.</summary>
        public IEnumerable<Guid> MarkedReady
        {
            get { return markedReady; }
        }

        /// <summary>
        /// The signature block under the controlled-substance prescriptions: the prescriber's
        /// password and one-time token; <paramref name="jsObjectPath"/> is the page-script path of
        /// this signer.
        /// </summary>
        public string GenerateSignatureHTML(string jsObjectPath)
        {
            return "<div id='epcsSignature' class='std'><b>Sign controlled substance prescriptions</b><br/>"
                + "Password: <input type='password' id='epcsPassword' name='epcsPassword' size='16'/> "
                + "Token: <input type='text' id='epcsToken' name='epcsToken' size='8'/></div>";
        }

        /// <summary>
        /// The pair of checkboxes of one prescription: print instead, or mark ready to sign (the
        /// one clears the other and the Do Not Send reason); each calls the method names given.
        /// </summary>
        public string GenerateMarkReadyHTML(string jsObjectPath, string printMethod, string rxWorkflowStatusMethod, string clickRxWorkflowStatusMethod, Guid rvmUid)
        {
            string uid = rvmUid.ToString();
            string clearDoNotSend = "document.getElementById(\"rxWorkflowStatus_" + uid + "\").selectedIndex = 0; " + rxWorkflowStatusMethod + "(\"" + uid + "\", \"\"); "
                + "document.getElementById(\"rxWorkflowStatusChecked_" + uid + "\").checked = false; " + clickRxWorkflowStatusMethod + "(\"" + uid + "\", false); ";
            return "<input type='checkbox' id='printSignatureEPCSFlag_" + uid + "' name='rxFlag_" + uid + "' onclick='" + printMethod + "(\"" + uid + "\", this.checked); "
                + "if (this.checked) { document.getElementById(\"markReadyEPCSFlag_" + uid + "\").checked = false; " + jsObjectPath + ".ClickCheckBoxMarkReadyEPCS(\"" + uid + "\", false); " + clearDoNotSend + "}'>Print (instead of ePrescribe)<br/><br/>"
                + "<input type='checkbox' id='markReadyEPCSFlag_" + uid + "' name='markReadyEPCSFlag_" + uid + "' " + (markedReady.Contains(rvmUid) ? "checked " : "")
                + "onclick='" + jsObjectPath + ".ClickCheckBoxMarkReadyEPCS(\"" + uid + "\", this.checked); "
                + "if (this.checked) { document.getElementById(\"printSignatureEPCSFlag_" + uid + "\").checked = false; " + printMethod + "(\"" + uid + "\", false); " + clearDoNotSend + "}'>Ready to sign";
        }

        /// <summary>Marks the prescription ready to sign, or takes the mark back.</summary>
        public void ClickCheckBoxMarkReadyEPCS(string rvmUid, bool isChecked)
        {
            if (isChecked)
            {
                markedReady.Add(new Guid(rvmUid));
            }
            else
            {
                markedReady.Remove(new Guid(rvmUid));
            }
        }
    }
}
