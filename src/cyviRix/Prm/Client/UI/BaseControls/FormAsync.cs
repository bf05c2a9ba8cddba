using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A form built around one main control.</summary>
    public class FormAsync : PrmDOForm
    {
        /// <summary>The control the form is built around.</summary>
        public Control MainControl { get; protected set; }
    }
}
