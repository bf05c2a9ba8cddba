using System;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>Small helpers the client's code shares.</summary>
    public static class Uty
    {
        /// <summary>True for null or "".</summary>
        public static bool IsStringEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>The nearest ancestor of <paramref name="control"/> that is a <paramref name="type"/>, or null.</summary>
        public static Control GetParentControl(Control control, Type type)
        {
            Control parent = control == null ? null : control.Parent;
            while (parent != null && !type.IsInstanceOfType(parent))
            {
                parent = parent.Parent;
            }
            return parent;
        }
    }
}
