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

        /// <summary>The nearest control of type T among the control and its parents; null when none.</summary>
        public static T GetParentControl<T>(System.Windows.Forms.Control control) where T : System.Windows.Forms.Control
        {
            return cyviRix.Prm.Client.UI.BaseControls.ControlUtility.FindParentControl<T>(control);
        }

        /// <summary>True when the text is a date.</summary>
        public static bool IsValidDate(string value)
        {
            System.DateTime date;
            return System.DateTime.TryParse(value, out date);
        }
    }
}
