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

        /// <summary>The control itself when it is a <typeparamref name="T"/>, else its nearest parent that is one; null when none is.</summary>
        public static T GetParentControl<T>(System.Windows.Forms.Control control) where T : System.Windows.Forms.Control
        {
            return UI.BaseControls.ControlUtility.FindParentControl<T>(control);
        }
    }
}
