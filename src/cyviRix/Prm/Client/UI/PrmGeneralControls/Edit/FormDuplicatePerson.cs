using System.Windows.Forms;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>
    /// Lists the persons already on file that the person being edited may be; its browser shows
    /// them through the DuplicatePersonExternalHandler, and choosing one closes the dialog.
    /// </summary>
    public class FormDuplicatePerson : PrmFormBrowser
    {
        public FormDuplicatePerson()
        {
            Text = "Possible Duplicate Persons";
            Button cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(cancel);
            CancelButton = cancel;
            WebBrowser.AddExternalHandler(new DuplicatePersonExternalHandler(this, WebBrowser));
        }
    }
}
