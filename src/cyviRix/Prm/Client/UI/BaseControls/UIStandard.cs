namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Standard looks of the client's screens and pages.
    /// </summary>
    public static class UIStandard
    {
        /// <summary>The background colour of the client's web pages.</summary>
        public static string WebBackgroudColorTag = "#ffffff";
    }
}
