using log4net;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Utilities;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PaymentEntry;
using cyviRix.Prm.Client.UI.Util;
using Neo;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// External Handler for the CompleteBatch ClientCommand.
    /// 
    /// This class handles the rendering of the list of errors when a batch cannot be completed
    /// as well as the click event for the batch links (to modify things within the batch).
    /// </summary>
    public class CompleteBatchExternalHandler : ExternalHandler
    {
        public CompleteBatchExternalHandler(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        { }

        /// <summary>
        /// This function retrieves the error XML from the Tag property of the parentForm.
        /// </summary>
        /// <returns>a string representation of an XML document with a list of 
        /// complete batch errors</returns>
        public string GetCompleteBatchErrorXml()
        {
            // The caller must have stored the error XML string in the form's Tag. Any other type
            // throws on the cast.
            return (string)parentForm.Tag;
        }

        /// <summary>
        /// This function transforms an XML document that has a list of complete
        /// batch errors into an HTML string for display in the HTML Control
        /// </summary>
        /// <param name="xmlData">String representation of the XML</param>
        /// <returns>Display HTML</returns>
        public string GetCompleteBatchErrorHtml(string xmlData)
        {

            XmlDocument xDoc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(xmlData);

            //load stylesheet from Web folder

            string stylesheet = PrmApplication.getResourcePath("Web") + "Financials\\CompleteBatchError.xsl";
            // Stylesheet debugging is enabled only when a debugger is attached.
            XslCompiledTransform xtrans = new XslCompiledTransform(Debugger.IsAttached);
            XmlResolver resolver = new XmlSecureResolver(new XmlUrlResolver(), stylesheet);
            resolver.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // XsltSettings(true, true) enables the document() function and embedded script in the
            // stylesheet. The secure resolver limits loads to the permissions of the stylesheet
            // location.
            xtrans.Load(stylesheet, new XsltSettings(true, true), resolver);

            using (MemoryStream stmOutput = new MemoryStream())
            {
                using (XmlTextWriter xtw = new XmlTextWriter(stmOutput, Encoding.UTF8))
                {
                    XsltArgumentList arg = new XsltArgumentList();
                    // ForPrinting is passed as true to the stylesheet.
                    arg.AddParam("ForPrinting", "", true);
                    xtrans.Transform(xDoc, arg, xtw);
                    // The stream is rewound before reading. Output is read before the writer is
                    // disposed, since disposing the writer closes the stream.
                    stmOutput.Position = 0;
                    using (StreamReader sr = new StreamReader(stmOutput))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// This function gets called when the user clicks on a batch link in the
        /// complete batch errors html display
        /// </summary>
        /// <param name="sDepositUid">String representation of the deposit's Uid</param>
        public void HandleDepositClick(string sDepositUid)
        {
            // Throws FormatException if the link passes text that is not a Guid.
            Guid depositUid = new Guid(sDepositUid);
            ControlDepositARP.ModifyDeposit(parentForm, depositUid, true);
        }
    }
}
