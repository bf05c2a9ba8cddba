using System;
using System.Windows.Forms;
using System.Linq;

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

        /// <summary>
        /// The first control of type <typeparamref name="T"/> among the children of
        /// <paramref name="root"/> (with <paramref name="recursive"/>, their children too, depth
        /// first); null when none.
        /// </summary>
        public static T GetChildControlInstance<T>(System.Windows.Forms.Control root, bool recursive) where T : System.Windows.Forms.Control
        {
            foreach (System.Windows.Forms.Control control in root.Controls)
            {
                T found = control as T ?? (recursive ? GetChildControlInstance<T>(control, true) : null);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Ten digits as (555) 123-4567; any other text as it is, null as "".</summary>
        public static string FormatAsPhone(string value)
        {
            if (value == null || value.Length != 10 || !value.All(char.IsDigit))
            {
                return value ?? string.Empty;
            }
            return "(" + value.Substring(0, 3) + ") " + value.Substring(3, 3) + "-" + value.Substring(6);
        }

        /// <summary>The nearest control of type <typeparamref name="T"/> at or above <paramref name="control"/>; null when none.</summary>
        public static T GetParentControl<T>(System.Windows.Forms.Control control) where T : System.Windows.Forms.Control
        {
            while (control != null && !(control is T))
            {
                control = control.Parent;
            }
            return (T)control;
        }

        /// <summary>True when the text is a date.</summary>
        public static bool IsValidDate(string value)
        {
            System.DateTime date;
            return System.DateTime.TryParse(value, out date);
        }
    }
}
