using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.FrameworkBO;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// To handle all operations executed from JS of the DuplicatePerson page.
    /// </summary>
    public class DuplicatePersonExternalHandler : ExternalHandler
    {
        // Constructor
        public DuplicatePersonExternalHandler(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
        }

        /// <summary>
        /// Getter for xml data.
        /// </summary>
        /// <returns></returns>
        public string GetDuplicatePersonXml()
        {
            // Throws ApplicationException when no ControlPerson can be located from the owner
            // form, so the page gets no XML in that case.
            ControlPerson controlPerson = GetControlPerson();

            IList duplicatePersons = controlPerson.DuplicatePersons;

            InterfaceExport interfaceExport = new InterfaceExport();
            // The "CheckDuplicatePerson" name selects the export layout; DuplicatePerson.xsl
            // expects the element structure that layout produces.
            XmlDocument xmlDoc = interfaceExport.Export("CheckDuplicatePerson", duplicatePersons);

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Transforms the duplicate person xml into html.
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public string GetDuplicatePersonHtml(string xmlData)
        {
            //for IE xml cannot start with an encoding tag other than UTF-8, so create the xml documnet from a string and not directly from a file.
            XmlDocument xmlDoc = new XmlDocument();
            // Loading from the string the page passed back, not from a file, keeps the document's
            // encoding declaration out of the way of the browser's UTF-8 requirement.
            xmlDoc.LoadXml(xmlData);
            string sResourcePath = PrmApplication.getResourcePath("Web");
            string sStyleSheetURL = sResourcePath + @"Person\DuplicatePerson.xsl";

            //transform xml using xsl and load the resulting html
            XslCompiledTransform myXslTransform = new XslCompiledTransform(Debugger.IsAttached);
            // The resolver's permissions come from the stylesheet's own location, so includes and
            // documents the XSL pulls in are limited to what that location allows.
            XmlSecureResolver resolver = new XmlSecureResolver(new XmlUrlResolver(), sStyleSheetURL);
            resolver.Credentials = CredentialCache.DefaultCredentials;
            // XsltSettings(true, true) enables the document() function and embedded script in the
            // stylesheet; turning either off fails the load if DuplicatePerson.xsl uses it.
            myXslTransform.Load(sStyleSheetURL, new XsltSettings(true, true), resolver);

            //write the result to a string and return so that it is printed.
            string sHTMLString = "";

            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    XsltArgumentList args = new XsltArgumentList();
                    // Passed with an empty namespace, so the stylesheet must declare a top-level
                    // ForPrinting parameter without a namespace for the value to reach it.
                    args.AddParam("ForPrinting", "", true);  //this arg is for the xsl file.
                    myXslTransform.Transform(xmlDoc, args, writer);
                    // The writer has just filled the stream and left its position at the end, so
                    // reading without rewinding would return an empty string.
                    stream.Position = 0;  //move to the beginning

                    // Disposing this reader also closes the stream; the enclosing using blocks
                    // then dispose objects that are already closed, which is harmless.
                    using (StreamReader RDR = new StreamReader(stream))
                    {
                        sHTMLString = RDR.ReadToEnd();
                    }
                }
            }

            return sHTMLString;
        }

        /// <summary>
        /// User clicked on Person link.
        /// </summary>
        /// <param name="stringPersonUid"></param>
        public void HandleClick(string stringPersonUid)
        {
            ControlPerson controlPerson = GetControlPerson();
            // Throws FormatException if the page passes text that is not a GUID, before the person
            // control is touched.
            Guid personUid = new Guid(stringPersonUid);

            controlPerson.HandleDuplicatePersonClick(personUid);

            // Closes this dialog the same way pressing Cancel would, once the chosen person has
            // been handed to ControlPerson.
            this.parentForm.CancelButton.PerformClick();
        }

        protected ControlPerson GetControlPerson()
        {
            ControlPerson controlPerson = null;
            // A FormEdit owner holds ControlPerson either as its main control or somewhere among
            // that control's children.
            if (this.parentForm.Owner is FormEdit)
            {
                var parentEntityControl = (this.parentForm.Owner as FormEdit).PrmDOUserControl;
                if (parentEntityControl is ControlPerson)
                {
                   controlPerson = parentEntityControl as ControlPerson;
                }
                else
                {
                    // Searches the child controls by type; a null result drops through to the
                    // exception below.
                    controlPerson = ControlUtility.FindChildControl(parentEntityControl.Controls, typeof(ControlPerson)) as ControlPerson;
                }
            }
            else
            {
                //special case for patients, since the ControlPerson is not a child of the FormEdit control that launched this form
                cyviRix.Prm.Client.UI.Demographics.ControlEditPatient instance = Uty.GetChildControlInstance<cyviRix.Prm.Client.UI.Demographics.ControlEditPatient>(this.parentForm.Owner, true);
                // The search from the owner returns null when no ControlEditPatient is present,
                // which leaves controlPerson null.
                if (instance != null)
                {
                    controlPerson = instance.ControlPerson;
                }
            }

            if (controlPerson == null)
            {
                throw new ApplicationException("The parent form is not of the expected type of FormEdit or FormPatient and have a child control of ControlPerson, it is " + this.parentForm.GetType().ToString());
            }

            return controlPerson;
        }

    }
}
