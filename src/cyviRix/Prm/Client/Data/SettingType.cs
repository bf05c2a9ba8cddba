namespace cyviRix.Prm.Client.Data
{
    /// <summary>
    /// Where a user setting is kept: per workstation, per page, or in a named group (the waiting list's).
    /// </summary>
    public enum SettingType
    {
        Workstation,
        Page,
        Waiting
    }
}
