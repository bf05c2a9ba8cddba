/*
 * Handler whose loadDLC returns an empty string for any file name; the constructor only passes the
 * form and control to ExternalHandler.
 */
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.Web.External
{
	public class CashReceipts : ExternalHandler
	{
    #region Contstructors / Destructors

    public CashReceipts(PrmDOForm parentForm, UserControl parentControl):base(parentForm, parentControl)
    {

    }

    #endregion

    #region Public Methods

    public string loadDLC(string fileName)
    {
      return "";
    }
    #endregion
	}
}
