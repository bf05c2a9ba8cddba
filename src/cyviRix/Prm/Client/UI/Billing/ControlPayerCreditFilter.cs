using System;
using System.Collections;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Billing
{
    /// <summary>Tracks the payer credit of an account (the billing ledgers are not part of this fragment).</summary>
    public class ControlPayerCreditFilter : PrmDOUserControl
    {
        private readonly Label label = new Label { Name = "label", Dock = DockStyle.Fill };

        public ControlPayerCreditFilter()
        {
            Controls.Add(label);
        }

        /// <summary>Opens the tracking window of the account named by "AccountUid" in the parameters.</summary>
        public static void TrackPayerCredit(Form owner, Hashtable parameters)
        {
            var form = new FormAsync<ControlPayerCreditFilter>(PrmApplication.ApplicationContext.CreateDefaultObjectContext()) { Text = "Payer Credit" };
            Account account = new AccountFactory(form.MainControl.ObjectContext).FindObject((Guid)parameters["AccountUid"]);
            form.MainControl.label.Text = account == null ? "" : "Payer credit of " + account.Name;
            form.Show(owner);
        }
    }
}
