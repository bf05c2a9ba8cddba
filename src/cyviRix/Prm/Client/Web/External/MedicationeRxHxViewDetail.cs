/*
 * Builds the HTML detail view for the medication history item that is active in an enclosing
 * ControleRxMedicationHx. GetHTML walks up from the handler's control to find that host, then
 * gives the host's visit date and the form's ObjectContext to the item, and the item renders the
 * markup.
 */
using System;

using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using System.Windows.Forms;
using Neo.Core;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core.DB.Command;
using Neo.Core.DB.Data;
using cyviRix.Prm.BusinessObject;
using Neo.ExceptionHandling;
using Log4NetLib;
using cyviRix.Prm.BusinessObject.WebSvcParse;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.eRx;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.PatientMedication;
using cyviRix.Prm.BusinessObject.NonEntityObjects.NCPDP.Script;

namespace cyviRix.Prm.Client.Web.External
{
  public class MedicationeRxHxViewDetail : ExternalHandler
  {
    const string bgcolor = "#ffffff";

    public MedicationeRxHxViewDetail(PrmDOForm parentForm, UserControl parentControl) :
      base(parentForm, parentControl)
    {
      if (parentForm == null)
        this.parentForm = (PrmDOForm)parentControl.Tag;
    }

    public string GetHTML()
    {
      ObjectContext oc = parentForm.ObjectContext;

      Control ctrl = ParentControl;
      // Climbs the parent chain. If no ancestor is a ControleRxMedicationHx, ctrl ends up null.
      while (ctrl != null && !(ctrl is ControleRxMedicationHx))
        ctrl = ctrl.Parent;

      if (ctrl == null)
        return null;

      eRxMedicationHxItem hxItem = ((ControleRxMedicationHx) ctrl).HxSurescriptsActiveItem;
      DateTime visitDate = ((ControleRxMedicationHx) ctrl).VisitDate;

      // A host with no active item yields an empty string, while no host at all yields null.
      if (hxItem == null)
        return string.Empty;
      return hxItem.HxSurescriptsViewHtml(visitDate, oc);
    }
  }
}
