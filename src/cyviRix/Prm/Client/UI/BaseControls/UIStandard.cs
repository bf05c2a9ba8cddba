namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The look the client's screens share.
    /// </summary>
    public static class UIStandard
    {
        /// <summary>
        /// The background colour of the embedded web pages.
        /// </summary>
        public static string WebBackgroudColorTag
        {
            get { return "#ffffff"; }
        }

        /// <summary>True when screens show their menu strip and tool strips (the classic look, the default).</summary>
        public static bool ShowMenuStrip
        {
            get { return !ShowRibbonMenu; }
        }

        /// <summary>True when screens show the ribbon instead of the menu strip.</summary>
        public static bool ShowRibbonMenu { get; set; }
    }
}
