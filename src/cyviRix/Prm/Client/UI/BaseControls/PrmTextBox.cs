using System.ComponentModel;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The client's text box. ColumnName, ControlContextKey and Mask name the data it edits on a
    /// data form; the forms here leave them empty.
    /// </summary>
    public class PrmTextBox : TextBox, ISupportInitialize
    {
        public bool AutoScroll { get; set; }

        public string ColumnName { get; set; }

        public string ControlContextKey { get; set; }

        public string Mask { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
