using System.Windows.Forms;
using cyviRix.Framework.Service;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Dialogs the client's controls share.
    /// </summary>
    public static class ControlUtility
    {
        /// <summary>Asks the user whether a call that did not reach the application server is tried again.</summary>
        public static void CommunicationRetryDialog(PrmDOForm form, RetryEventArgs e)
        {
            e.Retry = MessageBox.Show(form, "The application server cannot be reached:\n" + e.Exception.Message + "\n\nTry again?", "Communication Error",
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry;
        }
    }
}
