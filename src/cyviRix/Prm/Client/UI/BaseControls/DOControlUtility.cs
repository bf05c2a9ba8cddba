namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Helpers for data-editing controls.</summary>
    public static class DOControlUtility
    {
        /// <summary>Marks the control as holding no unsaved changes.</summary>
        public static void ClearModified(PrmDOUserControl control)
        {
            control.Modified = false;
        }
    }
}
