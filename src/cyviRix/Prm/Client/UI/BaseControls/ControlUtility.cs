using System;
using System.Windows.Forms;
using cyviRix.Framework.Service;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Helpers over the control tree.
    /// </summary>
    public static class ControlUtility
    {
        /// <summary>
        /// The first control of type <paramref name="type"/> among <paramref name="controls"/> and
        /// their children, depth first; null when none.
        /// </summary>
        public static Control FindChildControl(Control.ControlCollection controls, Type type)
        {
            foreach (Control control in controls)
            {
                Control found = type.IsInstanceOfType(control) ? control : FindChildControl(control.Controls, type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Asks the user whether a call that did not reach the application server is tried again.</summary>
        public static void CommunicationRetryDialog(PrmDOForm form, RetryEventArgs e)
        {
            e.Retry = MessageBox.Show(form, "The application server cannot be reached:\n" + e.Exception.Message + "\n\nTry again?", "Communication Error",
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry;
        }

        /// <summary>
        /// The nearest control of type <typeparamref name="T"/> among the control and its parents; null when none.
        /// </summary>
        public static T FindParentControl<T>(Control control) where T : Control
        {
            for (Control current = control; current != null; current = current.Parent)
            {
                if (current is T)
                {
                    return (T)current;
                }
            }
            return null;
        }
    }
}
