using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A form built around one main control.</summary>
    public class FormAsync : PrmDOForm
    {
        /// <summary>The control the form is built around.</summary>
        public Control MainControl { get; protected set; }

        /// <summary>A form showing <paramref name="mainControl"/>.</summary>
        public FormAsync(Control mainControl)
        {
            MainControl = mainControl;
            mainControl.Dock = DockStyle.Fill;
            Controls.Add(mainControl);
            mainControl.BringToFront();
            Text = mainControl.Text;
        }

        /// <summary>A form whose main control, if any, the subclass sets.</summary>
        protected FormAsync()
        {
        }

        /// <summary>True when the form's data may only be looked at.</summary>
        public bool IsReadOnly { get; set; }
    }
}
