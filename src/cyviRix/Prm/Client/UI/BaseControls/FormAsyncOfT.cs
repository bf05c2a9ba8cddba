using System.Drawing;
using System.Windows.Forms;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A form that shows one control of type <typeparamref name="T"/>, working in the context given.</summary>
    public class FormAsync<T> : FormAsync where T : Control, new()
    {
        public FormAsync(ObjectContext objectContext)
            : base(new T())
        {
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            var doControl = MainControl as PrmDOUserControl;
            if (doControl != null)
            {
                doControl.ObjectContext = objectContext;
            }
        }

        /// <summary>The control the form shows.</summary>
        public new T MainControl
        {
            get { return (T)base.MainControl; }
        }
    }
}
