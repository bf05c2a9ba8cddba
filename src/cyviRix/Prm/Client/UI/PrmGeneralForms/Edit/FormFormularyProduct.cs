using cyviRix.FrameworkBO.Util.RxFDB;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// Shows a drug's formulary status, cost, copay and coverage, with its formulary alternatives.
    /// </summary>
    public class FormFormularyProduct : PrmFormBrowser
    {
        public FormFormularyProduct()
        {
            Text = "Formulary Product";
            WebBrowser.AddExternalHandler(new FormularyProductDetail(this, WebBrowser));
        }

        /// <summary>The drug shown, with the lists it was looked up for.</summary>
        public DrugItem DrugItem { get; set; }

        /// <summary>The formulary identifier the drug was looked up for.</summary>
        public ListFormularyIdentifier ListFormularyIdentifier { get; set; }
    }
}
