/*
 * Asks for the name of the new application user, prefilled with the account's user name. On OK it
 * asks the server to create that user for the given SID and returns the new person's uid. Cancel
 * returns Guid.Empty and a null name, and makes no server call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Framework.Service;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms
{
    /// <summary>
    /// On the first login to a database that has no users yet, defines the application user of the
    /// directory account: the server creates the user and maps the account's SID to it.
    /// </summary>
    public class AssociateSIDUser : PrmForm
    {
        private readonly TextBox textInternalName = new TextBox { Dock = DockStyle.Top };

        public AssociateSIDUser(ObjectContext objectContext)
        {
            Text = "Define the application user";
            Size = new Size(420, 160);
            StartPosition = FormStartPosition.CenterScreen;
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // WinForms docking lays out the last added control first. As a result, the label ends
            // up above the text box, and OK ends up below Cancel at the very bottom.
            Controls.Add(textInternalName);
            Controls.Add(new Label { Text = "Name of the application user:", Dock = DockStyle.Top });
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public DialogResult ShowDialog(IWin32Window owner, string userName, string sid, out Guid personUid, out string internalName)
        {
            textInternalName.Text = userName;
            // The out values are set before the dialog opens, so the Cancel path also leaves them
            // defined.
            personUid = Guid.Empty;
            internalName = null;
            DialogResult result = ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                internalName = textInternalName.Text;
                // The server runs this type's method "Associate" with the SID and the edited name,
                // and its Guid result becomes personUid.
                personUid = SyncTaskManagerClient.StartSyncTaskWithMethod<Guid>(PrmApplication.RuntimeContext.Server, typeof(AssociateSIDUser), "Associate", sid, internalName);
            }
            return result;
        }
    }
}
