using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>Edits a practice form kept for a patient.</summary>
    public class ControlPracticeFormPatient : ControlEditDataObject
    {
    }
}
