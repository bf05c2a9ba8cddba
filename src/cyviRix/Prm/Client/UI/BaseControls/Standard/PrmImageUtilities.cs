namespace cyviRix.Prm.Client.UI.BaseControls.Standard
{
    /// <summary>Image helpers. The LEADTOOLS imaging library is not part of this client, so there is nothing to unlock.</summary>
    public static class PrmImageUtilities
    {
        public static void UnlockLeadTool()
        {
        }
    }
}
