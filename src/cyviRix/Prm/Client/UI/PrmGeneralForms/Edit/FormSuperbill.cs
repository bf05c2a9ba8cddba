/*
 * Opens the superbill editor for a given data object or for a hospital round. A hospital round is
 * wrapped in a new PrmDataObject and kept in HospitalRound; the first constructor leaves
 * HospitalRound null.
 */
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>Edits a superbill.</summary>
    public class FormSuperbill : FormEditDataObject
    {
        public FormSuperbill(PrmDataObject dataObject)
            : base("Superbill", dataObject)
        {
        }

        public FormSuperbill(HospitalRound hospitalRound)
            : base("Superbill", new PrmDataObject(hospitalRound))
        {
            HospitalRound = hospitalRound;
            Name = "FormSuperbill";
        }

        public HospitalRound HospitalRound { get; private set; }
    }
}
