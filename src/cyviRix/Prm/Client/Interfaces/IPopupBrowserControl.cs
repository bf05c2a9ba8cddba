namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>
    /// A form whose popup browser shows HTML the form makes.
    /// </summary>
    public interface IPopupBrowserControl
    {
        /// <summary>
        /// The HTML the popup browser shows.
        /// </summary>
        string GetPopupBrowserHTML();
    }
}
