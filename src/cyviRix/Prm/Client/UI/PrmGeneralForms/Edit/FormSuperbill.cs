using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>Edits a superbill.</summary>
    public class FormSuperbill : FormEditDataObject
    {
        public FormSuperbill(PrmDataObject dataObject)
            : base("Superbill", dataObject)
        {
        }
    }
}
