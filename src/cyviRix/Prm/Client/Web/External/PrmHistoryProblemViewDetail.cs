/*
 * Produces HTML detail for the problem entry active in the right list of the enclosing
 * reconcile-history control, by the same path as the medication and allergy handler: find the
 * ancestor control, take its active item's contained object, and hand it with the form's object
 * context to a problem HTML builder.
 */
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Control;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ConnectableList;
using FrameworkBO.Util.ClincalDocument.ClinicalInformationReconciliation.PrmProblem;


namespace cyviRix.Prm.Client.Web.External
{
     public class PrmHistoryProblemViewDetail : ExternalHandler
    {
        public PrmHistoryProblemViewDetail(PrmDOForm parentForm,UserControl parentControl)
            : base(parentForm,parentControl)            
        {
            // A null form argument falls back to the form stored in the parent control's Tag.
            if (parentForm == null)
                this.parentForm = (PrmDOForm)parentControl.Tag;
        }

        public string GetHTML()
        {
            ObjectContext objectContext = parentForm.ObjectContext;
            Control current = this.ParentControl;
            while (current!=null && !(current is ControlReconcileHistory))
            {
                current = current.Parent;
            }
            // Returns null when this handler's control is not inside a ControlReconcileHistory.
            if (current == null)
                return null;
            IConnectableListObject currentObject = ((ControlReconcileHistory)current).RightListActiveItem;
            PrmHistoryProblem currentPrmProblem = currentObject.MyContainedObject as PrmHistoryProblem;
            UI.Attachments.ClinicalInformationReconciliation.PrmProblem.PrmHistoryProblemHtml currentProblemHtml = new UI.Attachments.ClinicalInformationReconciliation.PrmProblem.PrmHistoryProblemHtml();
            return currentProblemHtml.ViewHtml(currentPrmProblem, objectContext);
        }
    }
}
