namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's message box. The files only name it (as an alias of MessageBox) and call none of its members.</summary>
    public static class PrmMessageBox
    {
    }
}
