using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A control docked at the side of a form by the form's docking manager, shown or auto-hidden.
    /// </summary>
    public class PrmSlider<T> : IDisposable where T : Control
    {
        public PrmSlider(PrmForm form, T control, string title, int width, State state)
        {
            Control = control;
            control.Width = width;
            Content = form.ToolStripContainer.DockingManager.AddControlWithState(control, state, title);
        }

        /// <summary>The control docked.</summary>
        public T Control { get; private set; }

        /// <summary>The docking manager's content holding the control.</summary>
        public Content Content { get; private set; }

        public void Dispose()
        {
            Control.Dispose();
        }
    }
}
