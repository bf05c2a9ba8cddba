using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Framework.Util;
using cyviRix.Prm.BusinessObject.ErrorReportBase;
using cyviRix.Prm.Client.Data;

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

        /// <summary>Shows the exception unless it only tells that a window or thread was closing (then it is logged).</summary>
        public static void FilteredDisplayException(Exception ex)
        {
            if (ex is ObjectDisposedException || ex is ThreadAbortException)
            {
                Logging.LogException("Exception not shown: ", ex);
                return;
            }
            DisplayException(ex);
        }

        /// <summary>What the client holds now: memory, forms alive and the open windows.</summary>
        public static string GenerateResourceReport()
        {
            var report = new StringBuilder();
            report.AppendLine(PrmApplication.ApplicationContext.GetMemoryStats(true));
            report.AppendLine("Forms alive: " + PrmForm.ResourceTracker.ResourceCount);
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                report.AppendLine(form.GetType().FullName + " \"" + form.Text + "\"");
            }
            return report.ToString();
        }

        /// <summary>Writes an error report (the exception, notes and origin) as a file in the log folder and returns its path.</summary>
        public static string ReportException(Exception ex, object source, string notes, Origins origin)
        {
            string path = Path.Combine(Logging.LogFolder, "ErrorReport-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt");
            File.WriteAllText(path, "Origin: " + origin + Environment.NewLine + "Source: " + source + Environment.NewLine
                + ex + Environment.NewLine + "Notes:" + Environment.NewLine + notes);
            Logging.LogMessage(Logging.MyLogger, "Error report saved: " + path);
            return path;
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
