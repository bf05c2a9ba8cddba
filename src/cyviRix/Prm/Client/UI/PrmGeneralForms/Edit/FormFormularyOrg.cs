using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// Shows a formulary's details and the copay rules of the visit's insurance.
    /// </summary>
    public class FormFormularyOrg : PrmFormBrowser
    {
        public FormFormularyOrg()
        {
            Text = "Formulary";
            WebBrowser.AddExternalHandler(new FormularyOrgDetail(this, WebBrowser));
        }

        /// <summary>The visit note the formulary is looked at from.</summary>
        public IVisitNoteBase VisitNoteBase { get; set; }

        /// <summary>The formulary shown.</summary>
        public FormularyOrg FormularyOrg { get; set; }
    }
}
