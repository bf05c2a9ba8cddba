using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners.PatientFormsService;

namespace cyviRix.Prm.Client.UI.Mobile.BridgeEventListeners
{
    /// <summary>Opens patient forms that the mobile pages ask for; one instance serves the whole client.</summary>
    public class PatientFormsService : IPatientFormsService
    {
    }
}
