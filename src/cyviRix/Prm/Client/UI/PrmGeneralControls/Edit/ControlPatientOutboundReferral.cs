using cyviRix.Prm.Client.UI.BaseControls;
using BO = cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>Edits a provider's relationship to a patient (a referral the practice tracks).</summary>
    public class ControlPatientOutboundReferral : ControlEditDataObject
    {
        /// <summary>The patient the relationship is about.</summary>
        public BO.Patient Patient { get; private set; }

        public void SetPatient(BO.Patient patient)
        {
            Patient = patient;
        }
    }
}
