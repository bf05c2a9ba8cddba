using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;
using FrameworkBO.FNC;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The checkout of a visit note: the providers to send documents about the visit to, chosen
    /// in the Patient/Provider Summary it opens.
    /// </summary>
    public class ControlVisitCheckout : PrmDOUserControl
    {
        public ControlVisitCheckout(Visit visitNote)
        {
            VisitNote = visitNote;
            SummaryRecipientProviderList = new List<SummaryRecipientProvider>();
        }

        /// <summary>The visit checked out.</summary>
        public Visit VisitNote { get; private set; }

        /// <summary>The providers to send documents to, with the documents (filled by the summary).</summary>
        public List<SummaryRecipientProvider> SummaryRecipientProviderList { get; private set; }

        /// <summary>
        /// Opens the Patient/Provider Summary of the visit's patient: a browser form whose Tag is
        /// this control, with the summary's script handler (cyviRix.PatientProviderRelationSummary).
        /// </summary>
        public PrmFormBrowser ShowPatientProviderSummary()
        {
            var form = new PrmFormBrowser { Name = "FormPatientProviderSummary", Text = "Patient/Provider Summary", Tag = this };
            form.WebBrowser.AddExternalHandler(new PatientProviderRelationSummary(form, form.WebBrowser));
            form.Show(FindForm());
            form.WebBrowser.axWebBrowser.Navigate(new Uri(WebFileReader.GetFilePath(@"..\FNC\PatientProviderSummary.htm")).AbsoluteUri + "?PatientUid=" + VisitNote.PatientUid);
            return form;
        }
    }
}
