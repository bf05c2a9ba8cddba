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

        /// <summary>
        /// Marks the fields the find table's definition requires; this build holds no such
        /// definitions, so the control's own checks stand.
        /// </summary>
        public static void SetRequiredFields(PrmDOUserControl control, string findTableUid)
        {
        }
    }
}
