using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Finds controls along the parent chain.</summary>
    public static class ControlUtility
    {
        /// <summary>The control itself when it is a <typeparamref name="T"/>, else its nearest parent that is one; null when none is.</summary>
        public static T FindParentControl<T>(Control control) where T : Control
        {
            for (Control current = control; current != null; current = current.Parent)
            {
                T found = current as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
