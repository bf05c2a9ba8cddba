namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>How a find control reaches its find table, with the settings it was given ("ListEditor" = true: the rows may be edited).</summary>
    public class FindDBAccess
    {
        public FindDBAccess(string findTableId)
        {
            FindTableId = findTableId;
            ControlContext = new ControlContext();
        }

        public string FindTableId { get; private set; }

        public ControlContext ControlContext { get; private set; }
    }
}
