using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Helpers over the control tree.
    /// </summary>
    public static class ControlUtility
    {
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
