/*
 * Walks up the WinForms parent chain from the handler's control to the nearest
 * ReconcileHistoryDocumentInformationView and returns that view's HTML, or null when no such
 * ancestor exists.
 */
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Form;

namespace cyviRix.Prm.Client.Web.External
{
    public class DocumentInformationViewDetail : ExternalHandler
    {
        private const string bgcolor = "#ffffff"; 

        public DocumentInformationViewDetail(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // With no form passed in, the form comes from the control's Tag, which must then hold
            // a PrmDOForm or the cast throws.
            if (parentForm == null)
                this.parentForm = (PrmDOForm)parentControl.Tag;
        }

        public string GetHTML()
        {
            var oc = this.parentForm.ObjectContext;

            Control control = this.ParentControl;

            // Stops at the first matching ancestor, which may be the control itself.
            while(control != null && !(control is ReconcileHistoryDocumentInformationView))
                control = control.Parent;

            if(control == null)
                return null;

            return ((ReconcileHistoryDocumentInformationView)control).GetHtml();
        }
    }
}
