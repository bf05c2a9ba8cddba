/*
 * Renders detail HTML for the medication selected in the left list of the enclosing
 * ControlReconcileHistory. GetHTML walks up from ParentControl to that control, reads its active
 * left item and passes the contained object, cast with as, to
 * ChartDocumentHistoryMedication.ViewHtml.
 */
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ConnectableList;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ChartDocumentHistory;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Control;
using Neo.Core;

namespace cyviRix.Prm.Client.Web.External
{
	public class ChartDocumentHistoryMedicationViewDetail : ExternalHandler
	{
		public ChartDocumentHistoryMedicationViewDetail(PrmDOForm parentForm, UserControl parentControl):base(parentForm, parentControl)
		{
			// When no form is given, the parent control's Tag must hold the PrmDOForm, or the cast
			// throws.
			if (parentForm == null)
			{
				this.parentForm = (PrmDOForm)parentControl.Tag;
			}

		}

		public string GetHTML()
		{
			ObjectContext oc = this.parentForm.ObjectContext;

			Control current = this.ParentControl;
			while (current != null && !(current is ControlReconcileHistory))
			{
				current = current.Parent;
			}
			// No ControlReconcileHistory ancestor means there is no selection to show, so null is
			// returned.
			if (current == null)
			{
				return null;
			}

			IConnectableListObject leftItem = ((ControlReconcileHistory)current).LeftListActiveItem;

			ChartDocumentHistoryMedication mobj = leftItem.MyContainedObject as ChartDocumentHistoryMedication;

			return ChartDocumentHistoryMedication.ViewHtml(mobj, oc);
		}
	}
}
