using System.Drawing;
using System.Windows.Forms;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A form that shows one control of type <typeparamref name="T"/>, working in the context given.</summary>
    public class FormAsync<T> : PrmDOForm where T : Control, new()
    {
        public FormAsync(ObjectContext objectContext)
        {
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            MainControl = new T { Dock = DockStyle.Fill };
            var doControl = MainControl as PrmDOUserControl;
            if (doControl != null)
            {
                doControl.ObjectContext = objectContext;
            }
            ToolStripContainer.ContentPanel.Controls.Add(MainControl);
        }

        /// <summary>The control the form shows.</summary>
        public T MainControl { get; private set; }
    }
}
