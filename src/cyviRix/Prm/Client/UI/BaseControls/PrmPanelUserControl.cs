using System.ComponentModel;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A panel that hosts one control at a time; a control it lets go of is disposed.</summary>
    public class PrmPanelUserControl : UserControl
    {
        private Control hosted;

        public PrmPanelUserControl(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Whether the panel takes the standard look of the client's panels.</summary>
        public bool ImplementStandardInit { get; set; }

        /// <summary>Removes and disposes the hosted control, if any.</summary>
        public void RemoveControl()
        {
            if (hosted != null)
            {
                Controls.Remove(hosted);
                hosted.Dispose();
                hosted = null;
            }
        }

        /// <summary>Hosts <paramref name="control"/> in place of the one hosted before.</summary>
        public void ReplaceControl(Control control)
        {
            RemoveControl();
            hosted = control;
            Controls.Add(control);
        }
    }
}
