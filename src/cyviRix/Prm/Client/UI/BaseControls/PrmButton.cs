using System.ComponentModel;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's button: it belongs to its form's components and can show a tool tip.</summary>
    public class PrmButton : Button
    {
        private ToolTip toolTip;
        private string toolTipText;

        public PrmButton(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Whether the button is drawn as the form's default button.</summary>
        public new bool IsDefault
        {
            get { return base.IsDefault; }
            set { base.IsDefault = value; }
        }

        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                if (toolTip == null)
                {
                    toolTip = new ToolTip();
                }
                toolTip.SetToolTip(this, value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && toolTip != null)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
