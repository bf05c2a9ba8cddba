namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The look the screens take: the classic menu strip and tool strips, or the ribbon.</summary>
    public static class UIStandard
    {
        /// <summary>True when screens show their menu strip and tool strips (the classic look, the default).</summary>
        public static bool ShowMenuStrip
        {
            get { return !ShowRibbonMenu; }
        }

        /// <summary>True when screens show the ribbon instead of the menu strip.</summary>
        public static bool ShowRibbonMenu { get; set; }

        /// <summary>The background colour of the client's web pages, as an HTML colour.</summary>
        public static string WebBackgroudColorTag
        {
            get { return "#F5F5F5"; }
        }
    }
}
