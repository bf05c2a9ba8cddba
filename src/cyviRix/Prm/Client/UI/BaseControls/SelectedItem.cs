using System;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A row picked in a find: its key, its name and its place among the picks.</summary>
    public class SelectedItem
    {
        public SelectedItem()
        {
        }

        /// <summary>An item chosen, with the text shown for it and a value of its own.</summary>
        public SelectedItem(Guid guidKey, string text, object tag)
        {
            GuidKey = guidKey;
            Text = text;
            Tag = tag;
        }

        /// <summary>The text shown for the item.</summary>
        public string Text { get; set; }

        /// <summary>A value the chooser keeps with the item.</summary>
        public object Tag { get; set; }

        public Guid GuidKey { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }
    }
}
