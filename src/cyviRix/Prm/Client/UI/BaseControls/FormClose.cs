using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A data form with a Close button in a panel along its bottom. The form that derives from it
    /// decides what Close does.
    /// </summary>
    public class FormClose : PrmDOForm
    {
        protected Panel panelClose;
        protected PrmButton buttonClose;
        private readonly System.ComponentModel.Container closeComponents = new System.ComponentModel.Container();

        public FormClose()
        {
            buttonClose = new PrmButton(closeComponents)
            {
                Name = "buttonClose",
                Text = "&Close",
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Size = new Size(75, 22)
            };
            panelClose = new Panel { Name = "panelClose", Dock = DockStyle.Bottom, Height = 26 };
            panelClose.Controls.Add(buttonClose);
            toolStripContainer.ContentPanel.Controls.Add(panelClose);
            ControlContext = new ControlContext();
        }

        /// <summary>True when the form is only shown again by a switch between open windows, not opened.</summary>
        public bool FormSwitched { get; set; }

        /// <summary>Settings the form hands to the controls it hosts.</summary>
        public ControlContext ControlContext { get; private set; }

        /// <summary>The title: the caption, then " - " and the detail when there is one.</summary>
        public void SetCaption(string caption, string detail)
        {
            Text = string.IsNullOrEmpty(detail) ? caption : caption + " - " + detail;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                closeComponents.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
