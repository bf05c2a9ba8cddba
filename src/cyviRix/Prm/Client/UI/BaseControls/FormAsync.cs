using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A form that shows one main control (a note, a viewer, an editor), started on a thread of its
    /// own with <see cref="PrmForm.StartThreadedFormAsync"/>.
    /// </summary>
    public class FormAsync : PrmDOForm
    {
        /// <summary>A form showing <paramref name="mainControl"/>.</summary>
        public FormAsync(Control mainControl)
        {
            MainControl = mainControl;
            mainControl.Dock = DockStyle.Fill;
            Controls.Add(mainControl);
            mainControl.BringToFront();
            Text = mainControl.Text;
        }

        /// <summary>The control the form shows.</summary>
        public Control MainControl { get; private set; }

        /// <summary>True when the form's data may only be looked at.</summary>
        public bool IsReadOnly { get; set; }
    }
}
