using System;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A row picked in a find: its key, its name and its place among the picks.</summary>
    public class SelectedItem
    {
        public Guid GuidKey { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }
    }
}
