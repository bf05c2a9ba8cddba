namespace cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners.PatientFormsService
{
    /// <summary>Opens patient forms that the mobile pages ask for.</summary>
    public interface IPatientFormsService
    {
    }
}
