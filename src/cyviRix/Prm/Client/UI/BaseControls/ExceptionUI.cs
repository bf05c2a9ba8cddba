using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Framework.Util;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Shows unexpected errors to the user and writes them to the log.</summary>
    public static class ExceptionUI
    {
        /// <summary>The version mismatches found at login, added to later error reports.</summary>
        public static string versionMismatch;

        public static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            DisplayException(e.Exception);
        }

        public static void DisplayException(Exception ex)
        {
            Logging.LogException("Exception shown to the user: ", ex);
            string text = ex.Message;
            if (!string.IsNullOrEmpty(versionMismatch))
            {
                text += "\n\nVersion mismatches:\n" + versionMismatch;
            }
            MessageBox.Show(text + "\n\n" + ex, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Shows the exception of a faulted background task; with <paramref name="logOnly"/> it is only logged.</summary>
        public static void HandleTaskException(Task task, bool logOnly)
        {
            if (!task.IsFaulted)
            {
                return;
            }
            if (logOnly)
            {
                Logging.LogException("Background task failed: ", task.Exception);
            }
            else
            {
                DisplayException(task.Exception.GetBaseException());
            }
        }
    }
}
