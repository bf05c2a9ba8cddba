using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>Edits a patient's program (the program, the dates).</summary>
    public class ControlPatientProgram : ControlEditDataObject
    {
    }
}
