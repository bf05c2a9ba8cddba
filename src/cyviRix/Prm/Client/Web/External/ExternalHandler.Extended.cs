/*
 * Handlers built on ExternalHandler that supply XML or HTML for embedded web pages.
 * CombineServicesMessageHandler turns the combined superbills held in the form's Tag into rows
 * under a ROOT element. A caller then passes that XML string to GetCombineServicesMessageHtml,
 * which renders it through an XSL stylesheet. The two EPCS handlers read provider data from their
 * control's parent. They return a caption for the first missing field, or else a table with
 * signature HTML. PopupBrowser asks its form for the HTML.
 */
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web.Http;
using System.Web.Http.Routing;
using System.Web.Http.Dispatcher;
using Neo.Framework;
using Neo.Core;
using Neo.ApplicationFramework.Common;
using Neo.ApplicationFramework.Interfaces;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using cyviRix.EPCS;
using System.Data;
using cyviRix.Framework.Utility;

namespace cyviRix.Prm.Client.Web.External
{
    public class CombineServicesMessageHandler : ExternalHandler
    {
        public CombineServicesMessageHandler(cyviRix.Prm.Client.UI.BaseControls.PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
        }

        public string GetCombineServicesMessageXml()
        {
            // The form's Tag must hold this list before the call; a null Tag passes the cast but
            // makes the foreach throw.
            List<CombinedServicesHelper.CombinedSuperbill> combinedSuperbills = (List<CombinedServicesHelper.CombinedSuperbill>)parentForm.Tag;

            XmlDocument dom = new XmlDocument();
            // Rows are appended under this root, so with no qualifying superbills the result is
            // just the empty ROOT element.
            dom.LoadXml("<ROOT></ROOT>");

            foreach (CombinedServicesHelper.CombinedSuperbill combinedSuperbill in combinedSuperbills)
            {
                // A superbill is written only when its first procedure row is not Unchanged. The
                // target superbill must have at least one procedure, or the index throws.
                if (combinedSuperbill.Superbill.SuperbillProcedureSuperbill[0].Row.RowState != DataRowState.Unchanged)
                {
                    // The target row is written before its source rows, so each block of rows
                    // starts with the one carrying a TargetExternalID.
                    addRow(dom, combinedSuperbill.Superbill.SuperbillProcedureSuperbill[0], true);

                    foreach (SuperbillProcedure superbillProcedure in combinedSuperbill.SourceSuperbillProcedureList)
                    {
                        addRow(dom, superbillProcedure, false);
                    }
                }
            }

            return dom.OuterXml;
        }

        /// <summary>
        /// Builds one CombinedSuperbillConfirmationRow element with eleven attributes. A target row
        /// gets TargetExternalID, while SourceExternalID and SourceZerod are empty. A source row
        /// has an empty TargetExternalID and its own superbill's ExternalID as SourceExternalID.
        /// For example, a source procedure with TotalCharge 0 gets SourceZerod "Y", and one
        /// charging 25 gets "N".
        /// </summary>
        private void addRow(XmlDocument xmlDocument, SuperbillProcedure superbillProcedure, bool isTarget)
        {
            XmlNode row = xmlDocument.CreateElement("CombinedSuperbillConfirmationRow");

            XmlAttribute TargetExternalID = xmlDocument.CreateAttribute("TargetExternalID");
            if (isTarget)
                TargetExternalID.Value = superbillProcedure.Superbill.ExternalID;
            else
                TargetExternalID.Value = string.Empty;

            XmlAttribute ProcedureCode = xmlDocument.CreateAttribute("ProcedureCode");
            ProcedureCode.Value = superbillProcedure.Procedure.Code;

            XmlAttribute Units = xmlDocument.CreateAttribute("Units");
            Units.Value = superbillProcedure.Units.ToString();

            XmlAttribute ServiceDate = xmlDocument.CreateAttribute("ServiceDate");
            ServiceDate.Value = superbillProcedure.Superbill.ServiceDateStart.ToShortDateString();

            XmlAttribute PatientAccount = xmlDocument.CreateAttribute("PatientAccount");
            // Formed as the person's full name followed by the account name in parentheses.
            PatientAccount.Value = superbillProcedure.Superbill.Account.Person.FullName + " (" + superbillProcedure.Superbill.Account.Name + ")";

            XmlAttribute FinancialCenter = xmlDocument.CreateAttribute("FinancialCenter");
            // A Guid.Empty uid means no linked financial center, so an empty string is written
            // instead of reading the related object; the service site and provider follow the same
            // rule.
            FinancialCenter.Value = superbillProcedure.Superbill.FinancialCenterUid != Guid.Empty ?
                superbillProcedure.Superbill.FinancialCenter.Name : string.Empty;

            XmlAttribute ServiceSite = xmlDocument.CreateAttribute("ServiceSite");
            ServiceSite.Value = superbillProcedure.Superbill.ServiceSiteUid != Guid.Empty ?
                superbillProcedure.Superbill.ServiceSite.Name : string.Empty;

            XmlAttribute Provider = xmlDocument.CreateAttribute("Provider");
            Provider.Value = superbillProcedure.Superbill.ClaimingProviderUid != Guid.Empty ?
                superbillProcedure.Superbill.ClaimingProvider.Person.FullName : string.Empty;

            XmlAttribute ModifiersSuperbill = xmlDocument.CreateAttribute("Modifiers");
            ModifiersSuperbill.Value = superbillProcedure.ModifierCommaDelimitedList;

            // Created now, but its value is set in the branch below, depending on whether this is
            // a target or a source row.
            XmlAttribute SourceZerod = xmlDocument.CreateAttribute("SourceZerod");

            XmlAttribute SourceExternalID = xmlDocument.CreateAttribute("SourceExternalID");
            if (!isTarget)
            {
                SourceExternalID.Value = superbillProcedure.Superbill.ExternalID;

                if (superbillProcedure.TotalCharge == 0)
                    SourceZerod.Value = "Y";
                else
                    SourceZerod.Value = "N";
            }
            else
            {
                SourceExternalID.Value = string.Empty;
                SourceZerod.Value = string.Empty;
            }

            // The element's attribute order follows these appends, not creation order, so
            // Modifiers comes before Units and ServiceDate.
            row.Attributes.Append(TargetExternalID);
            row.Attributes.Append(ProcedureCode);
            row.Attributes.Append(FinancialCenter);
            row.Attributes.Append(ServiceSite);
            row.Attributes.Append(Provider);
            row.Attributes.Append(ModifiersSuperbill);
            row.Attributes.Append(Units);
            row.Attributes.Append(ServiceDate);
            row.Attributes.Append(PatientAccount);
            row.Attributes.Append(SourceExternalID);
            row.Attributes.Append(SourceZerod);

            xmlDocument.DocumentElement.AppendChild(row);
        }


        /// <summary>
        /// Renders the XML from GetCombineServicesMessageXml as HTML. Malformed input makes LoadXml
        /// throw, and a missing stylesheet under the Web resource path makes Load throw.
        /// </summary>
        public string GetCombineServicesMessageHtml(string xmlData)
        {
            XmlDocument dom = new XmlDocument();

            dom.LoadXml(xmlData);

            string fileName = PrmApplication.getResourcePath("Web") + "Financials\\CombineServicesMessage.xsl";

            // XSLT debug information is generated only while a debugger is attached.
            XslCompiledTransform transform = new XslCompiledTransform(Debugger.IsAttached);
            // XmlSecureResolver grants resolution the permissions derived from the stylesheet's
            // location, and the default credentials are sent with any request.
            XmlResolver resolver = new XmlSecureResolver(new XmlUrlResolver(), fileName);
            resolver.Credentials = CredentialCache.DefaultCredentials;

            // XsltSettings(true, true) turns on both the document() function and embedded script
            // in the stylesheet.
            transform.Load(fileName, new XsltSettings(true, true), resolver);

            string html = "";

            using (MemoryStream memoryStream = new MemoryStream())
            using (XmlTextWriter writer = new XmlTextWriter(memoryStream, Encoding.UTF8))
            {
                XsltArgumentList arguments = new XsltArgumentList();
                // Passes the stylesheet parameter ForPrinting, with no namespace, as true.
                arguments.AddParam("ForPrinting", "", true);

                transform.Transform(dom, arguments, writer);

                // The writer leaves the stream at its end, so it is rewound before reading.
                // StreamReader detects the UTF-8 byte order mark the writer emits and leaves it
                // out of the string.
                memoryStream.Position = 0;

                using (StreamReader reader = new StreamReader(memoryStream))
                {
                    html = reader.ReadToEnd();
                }
            }

            return html;
        }
    }

    public class ePrescribeRevokeEPCS : ExternalHandler
    {
        /// <summary>
        /// Re-cast on every access, so the handler's control must sit directly inside a
        /// ControlePrescribeRevokeEPCS or the cast throws.
        /// </summary>
        private ControlePrescribeRevokeEPCS ePrescribeRevokeEPCSControl { get { return (ControlePrescribeRevokeEPCS)ParentControl.Parent; } }

        public ePrescribeRevokeEPCS(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
        }

        /// <summary>
        /// This overload does not use the form argument; only the control reaches the base class.
        /// </summary>
        public ePrescribeRevokeEPCS(PrmForm parentForm, UserControl parentControl)
            : base(parentControl)
        {
        }

        /// <summary>
        /// Checks first name, last name, email and DEA number in that order. The first empty value
        /// returns its caption on its own. For example, with both email and DEA blank, only the
        /// email message is shown.
        /// </summary>
        public string GetHTML()
        {
            if (string.IsNullOrEmpty(ePrescribeRevokeEPCSControl.TargetProvider.Person.FirstName))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider First Name required to revoke EPCS</div>" +
                       "";
            }

            if (string.IsNullOrEmpty(ePrescribeRevokeEPCSControl.TargetProvider.Person.LastName))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider Last Name required to revoke EPCS</div>" +
                       "";
            }

            if (string.IsNullOrEmpty(ePrescribeRevokeEPCSControl.Email))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider Email required to revoke EPCS</div>" +
                       "";
            }

            if (string.IsNullOrEmpty(ePrescribeRevokeEPCSControl.DEANumber))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider DEA Number required to revoke EPCS</div>" +
                       "";
            }

            StringBuilder sb = new StringBuilder();

            sb.Append("<br/>");
            sb.Append("<br/>");
            sb.Append("<br/>");

            sb.Append("<table border='0' width='100%'>");

            // Names, email and DEA number are HTML-encoded before being added to the HTML.
            sb.Append("<tr valign='top'><td nowrap colspan='3' class='std' align='right'><b>Revoke EPCS for Provider:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>" + WebUtility.HtmlEncode(ePrescribeRevokeEPCSControl.TargetProvider.Person.FirstName) + " " + WebUtility.HtmlEncode(ePrescribeRevokeEPCSControl.TargetProvider.Person.LastName) + "</td>");
            sb.Append("<tr valign='top'><td nowrap colspan='3' class='std' align='right'><b>Email:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>" + WebUtility.HtmlEncode(ePrescribeRevokeEPCSControl.Email) + "</td>");
            sb.Append("<tr valign='top'><td nowrap colspan='3' class='std' align='right'><b>DEA:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>" + WebUtility.HtmlEncode(ePrescribeRevokeEPCSControl.DEANumber) + "</td>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("<tr class='caption' valign='top'>");

            sb.Append("<td colspan='8' class='std'>");

            // The revoke page shows a single signature block, built from the vouching EPCSNet
            // object and tagged with this key.
            sb.Append(EPCSNetVouch.GenerateSignatureHTML("cyviRix.ePrescribeRevokeEPCS.EPCSNetVouch"));

            sb.Append("</td>");

            sb.Append("</tr>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Read from the parent control's EPCSNetRevokeVouch each time, so it reflects the
        /// control's current object.
        /// </summary>
        public EPCSNet EPCSNetVouch { get { return ePrescribeRevokeEPCSControl.EPCSNetRevokeVouch; } }
    }

    public class ePrescribeEnableEPCS : ExternalHandler
    {
        /// <summary>
        /// Same parent-cast rule as the revoke handler, with ControlePrescribeEnableEPCS as the
        /// required parent type.
        /// </summary>
        private ControlePrescribeEnableEPCS ePrescribeEnableEPCSControl { get { return (ControlePrescribeEnableEPCS)ParentControl.Parent; } }

        public ePrescribeEnableEPCS(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
        }

        public ePrescribeEnableEPCS(PrmForm parentForm, UserControl parentControl)
            : base(parentControl)
        {
        }

        public string GetHTML()
        {
            // Same validation order as revoke: first name, last name, email, then DEA. Only the
            // first missing field is reported.
            if (string.IsNullOrEmpty(ePrescribeEnableEPCSControl.TargetProvider.Person.FirstName))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider First Name required to enable EPCS</div>" +
                       "";
            }

            if (string.IsNullOrEmpty(ePrescribeEnableEPCSControl.TargetProvider.Person.LastName))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider Last Name required to enable EPCS</div>" +
                       "";
            }

            if (string.IsNullOrEmpty(ePrescribeEnableEPCSControl.Email))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider Email required to enable EPCS</div>" +
                       "";
            }

            if (string.IsNullOrEmpty(ePrescribeEnableEPCSControl.DEANumber))
            {
                return "<br/><br/><br/>" +
                       "<div class='caption'>Provider DEA Number required to enable EPCS</div>" +
                       "";
            }

            StringBuilder sb = new StringBuilder();

            sb.Append("<br/>");
            sb.Append("<br/>");
            sb.Append("<br/>");

            sb.Append("<table border='0' width='100%'>");

            sb.Append("<tr valign='top'><td nowrap colspan='3' class='std' align='right'><b>Enable EPCS for Provider:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>" + WebUtility.HtmlEncode(ePrescribeEnableEPCSControl.TargetProvider.Person.FirstName) + " " + WebUtility.HtmlEncode(ePrescribeEnableEPCSControl.TargetProvider.Person.LastName) + "</td>");
            sb.Append("<tr valign='top'><td nowrap colspan='3' class='std' align='right'><b>Email:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>" + WebUtility.HtmlEncode(ePrescribeEnableEPCSControl.Email) + "</td>");
            sb.Append("<tr valign='top'><td nowrap colspan='3' class='std' align='right'><b>DEA:</b></td><td>&nbsp;&nbsp;</td><td nowrap colspan='4' class='std'>" + WebUtility.HtmlEncode(ePrescribeEnableEPCSControl.DEANumber) + "</td>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("<tr class='caption' valign='top'>");

            sb.Append("<td colspan='8' class='std'>");

            // Enabling renders two signature blocks, the vouching signer first, then the provider
            // below it. Each carries its own key.
            sb.Append(EPCSNetVouch.GenerateSignatureHTML("cyviRix.ePrescribeEnableEPCS.EPCSNetVouch"));

            sb.Append("</td>");

            sb.Append("</tr>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("<tr class='caption' valign='top'>");

            sb.Append("<td colspan='8' class='std'>");

            sb.Append(EPCSNetProvider.GenerateSignatureHTML("cyviRix.ePrescribeEnableEPCS.EPCSNetProvider"));

            sb.Append("</td>");

            sb.Append("</tr>");

            sb.Append("<tr><td colspan='8'>&nbsp;</td></tr>");

            sb.Append("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Both signer objects are fetched from the parent control on each access.
        /// </summary>
        public EPCSNet EPCSNetVouch { get { return ePrescribeEnableEPCSControl.EPCSNetSignerVouch; } }
        public EPCSNet EPCSNetProvider { get { return ePrescribeEnableEPCSControl.EPCSNetSignerProvider; } }
    }

    public class PopupBrowser : ExternalHandler
    {
        /// <summary>
        /// Toggled by RowColor, so successive calls alternate. Starting from false, the first call
        /// returns "white" and the second "whitesmoke".
        /// </summary>
        private bool _oddRow;
        string bgcolor = UIStandard.WebBackgroudColorTag;

        public PopupBrowser(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // Same Tag fallback as the other handlers: the control's Tag must hold a PrmDOForm
            // when no form is passed.
            if (parentForm == null)
                this.parentForm = (PrmDOForm)parentControl.Tag;
        }

        private string RowColor()
        {
            _oddRow = !_oddRow;

            if (!_oddRow)
                return "whitesmoke";
            else
                return "white";
        }

        public string GetHTML()
        {
            // The form must implement IPopupBrowserControl, otherwise the cast throws
            // InvalidCastException.
            return ((IPopupBrowserControl)parentForm).GetPopupBrowserHTML();
        }
    }
}
