using System;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// An item chosen in a find control: its uid, text and a value of the caller's.
    /// </summary>
    public class SelectedItem
    {
        public SelectedItem()
        {
        }

        public SelectedItem(Guid guidKey, string text, object tag)
        {
            GuidKey = guidKey;
            Text = text;
            Tag = tag;
        }

        public Guid GuidKey { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }
    }
}
