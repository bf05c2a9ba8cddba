/*
 * Builds the HTML detail view for the immunization selected in the right-hand list of the
 * enclosing ControlReconcileHistory. The constructor supplies a form when none is given, and
 * GetHTML finds the reconciliation control and passes that item to
 * PrmHistoryImmunization.ViewHtml.
 */
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ConnectableList;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Control;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.VaccineAdministration.ImmunizationReconciliation;
using cyviRix.Prm.Client.UI.BaseControls;
using log4net;
using cyviRix.Prm.Utilities;
using Neo.Core;

namespace cyviRix.Prm.Client.Web.External
{
    public class PrmHistoryImmunizationViewDetail : ExternalHandler
    {
        public PrmHistoryImmunizationViewDetail(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // When no form is passed, the form is read from the control's Tag, so the Tag must
            // then hold a PrmDOForm or the cast throws.
            if (parentForm == null)
                this.parentForm = (PrmDOForm)parentControl.Tag;
        }

        public string GetHTML()
        {
            ObjectContext objectContext = parentForm.ObjectContext;
            Control control = ParentControl;
            // Walks up the parent chain to the nearest ControlReconcileHistory, and stops at null
            // if there is none.
            while (control != null && !(control is ControlReconcileHistory))
            {
                control = control.Parent;
            }

            if (control == null)
            {
                return null;
            }

            IConnectableListObject connectableListObjectRight = ((ControlReconcileHistory)control).RightListActiveItem;

            // The as cast yields null when the right-hand item wraps some other type, and that
            // null is passed on to ViewHtml.
            PrmHistoryImmunization prmHistoryImmunization = connectableListObjectRight.MyContainedObject as PrmHistoryImmunization;

            return PrmHistoryImmunization.ViewHtml(prmHistoryImmunization, objectContext);
        }
    }
}
