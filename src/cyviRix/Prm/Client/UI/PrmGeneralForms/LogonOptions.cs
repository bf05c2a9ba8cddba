using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms
{
    /// <summary>Lets the person choose which application user to log in as, when the account maps to several.</summary>
    public class LogonOptions : UserControl
    {
        private readonly ListBox listUsers = new ListBox { Dock = DockStyle.Fill };
        private readonly Label labelPrompt = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 32 };

        public LogonOptions(ObjectContext objectContext)
        {
            ObjectContext = objectContext;
            Controls.Add(listUsers);
            Controls.Add(labelPrompt);
        }

        public ObjectContext ObjectContext { get; private set; }

        /// <summary>The person of the chosen user; Guid.Empty while none is chosen.</summary>
        public Guid UserUid
        {
            get { return (listUsers.SelectedItem as ValidateUser)?.PersonUid ?? Guid.Empty; }
        }

        public void Init(string userName, IEntityObjectList<ValidateUser> users)
        {
            labelPrompt.Text = "The login '" + userName + "' belongs to several users. Choose one:";
            listUsers.DisplayMember = "InternalName";
            listUsers.Items.Clear();
            listUsers.Items.AddRange(users.Cast<object>().ToArray());
            if (listUsers.Items.Count > 0)
            {
                listUsers.SelectedIndex = 0;
            }
        }
    }
}
