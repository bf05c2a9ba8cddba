using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The client's check box. Actions, ColumnName and ControlContextKey name what it drives on a
    /// data form; the forms here leave them empty.
    /// </summary>
    public class PrmCheckBox : CheckBox
    {
        public string Actions { get; set; }

        public string ColumnName { get; set; }

        public string ControlContextKey { get; set; }
    }
}
