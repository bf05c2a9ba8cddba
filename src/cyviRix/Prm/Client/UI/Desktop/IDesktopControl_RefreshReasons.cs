namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// Why a desktop control shows its data again.
    /// </summary>
    public enum IDesktopControl_RefreshReasons
    {
        Startup,
        Timer,
        Update
    }
}
