namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Why a desktop panel reloads what it shows.</summary>
    public enum IDesktopControl_RefreshReasons
    {
        /// <summary>The desktop is being set up.</summary>
        Startup,

        /// <summary>The user, or a change the user made, asks for the newest data.</summary>
        ExplicitRefresh,

        /// <summary>The refresh timer ran.</summary>
        Timer,

        /// <summary>A business object the control shows was changed.</summary>
        Update
    }
}
