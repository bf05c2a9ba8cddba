using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The services performed and ordered on a visit note.
    /// </summary>
    public class ControlSPSO : PrmUserControl
    {
        /// <summary>
        /// The organization the provider adds the procedure under (the one the provider bills
        /// under); Guid.Empty, after telling the user, when the provider has none.
        /// </summary>
        public static Guid PermissionToAddProcedureAs(Guid providerUid, ListProcedure procedure, IWin32Window owner)
        {
            Provider provider = procedure.Context.GetObjectFromTable<Provider>(providerUid);
            if (provider == null || provider.OrganizationUid == Guid.Empty)
            {
                MessageBox.Show(owner, "The provider of this visit bills under no organization, so " + procedure.Code + " cannot be added.", "Add Procedure");
                return Guid.Empty;
            }
            return provider.OrganizationUid;
        }
    }
}
