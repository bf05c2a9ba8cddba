using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// The appointment editor: the account the appointment is billed to, chosen among the
    /// patient's accounts.
    /// </summary>
    public class ControlAppointmentEdit : PrmDOUserControl
    {
        private readonly ComboBox comboAccount;

        private readonly Appointment appointment;

        public ControlAppointmentEdit(Guid appointmentUid, bool showAccount)
        {
            appointment = new AppointmentFactory(ObjectContext).FindObject(appointmentUid);
            comboAccount = new ComboBox { Name = "comboAccount", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Visible = showAccount };
            comboAccount.DisplayMember = "Text";
            foreach (Account account in new ObjectFactory<Account>(ObjectContext).Find("PersonUid = {0}", appointment.PatientUid))
            {
                comboAccount.Items.Add(new AccountItem(account));
            }
            comboAccount.SelectedItem = comboAccount.Items.Cast<AccountItem>().FirstOrDefault(i => i.Account.AccountUid == appointment.AccountUid);
            comboAccount.SelectedIndexChanged += (sender, e) => Modified = true;
            Controls.Add(comboAccount);
            Controls.Add(new Label { Text = "Account", Dock = DockStyle.Top, Visible = showAccount });
        }

        /// <summary>
        /// Opens the editor on the appointment; true when the user saved it. Without
        /// <paramref name="modal"/> the editor is only shown and false is returned.
        /// </summary>
        public static bool ModifyAppointment(IWin32Window owner, Guid appointmentUid, bool modal, bool showAccount)
        {
            ControlAppointmentEdit control = new ControlAppointmentEdit(appointmentUid, showAccount);
            FormEdit form = new FormEdit("Appointment", appointmentUid, control);
            if (!modal)
            {
                form.Show(owner);
                return false;
            }
            using (form)
            {
                return form.ShowDialog(owner) == DialogResult.OK && control.SaveData(false);
            }
        }

        public override bool SaveData(bool refresh)
        {
            AccountItem selected = comboAccount.SelectedItem as AccountItem;
            if (selected != null)
            {
                appointment.AccountUid = selected.Account.AccountUid;
            }
            return base.SaveData(refresh);
        }

        /// <summary>An account as the list shows it.</summary>
        private class AccountItem
        {
            public AccountItem(Account account)
            {
                Account = account;
            }

            public Account Account { get; private set; }

            public string Text
            {
                get { return Account.Name; }
            }
        }

        /// <summary>The appointment edited.</summary>
        public cyviRix.Prm.BusinessObject.Appointment Appointment { get; set; }
    }
}
