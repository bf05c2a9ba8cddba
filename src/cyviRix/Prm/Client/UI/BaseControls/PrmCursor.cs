using System;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Shows the wait cursor over a control until it is disposed, then puts the old cursor back.</summary>
    public class PrmCursor : IDisposable
    {
        private readonly Control control;
        private readonly Cursor previous;

        public PrmCursor(Control control)
        {
            this.control = control;
            previous = control.Cursor;
            control.Cursor = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            if (!control.IsDisposed)
            {
                control.Cursor = previous;
            }
        }
    }
}
