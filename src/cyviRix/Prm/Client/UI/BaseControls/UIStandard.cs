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
    }
}
