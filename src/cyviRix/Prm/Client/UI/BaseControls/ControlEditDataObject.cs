using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// An edit control that shows the columns of the business object it is given in a property
    /// grid; changes go straight into the object, in its context.
    /// </summary>
    public class ControlEditDataObject : PrmDOUserControl
    {
        private readonly PropertyGrid grid = new PropertyGrid { Name = "grid", Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };

        public ControlEditDataObject()
        {
            Controls.Add(grid);
        }

        public override void InitDOControl(IPrmDataObject dataObject)
        {
            base.InitDOControl(dataObject);
            grid.SelectedObject = dataObject.GO;
        }

        /// <summary>True when the values cannot be changed.</summary>
        public bool ReadOnly
        {
            get { return !grid.Enabled; }
            set { grid.Enabled = !value; }
        }
    }
}
