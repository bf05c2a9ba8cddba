/*
 * Declares one call that sends a portal message to a patient, taking a request and returning a
 * response.
 */
using cyviRix.FrameworkBO.InteliChart.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>Sends patient-portal messages to patients.</summary>
    public interface IIcPortalMessageClientEndpoint
    {
        IcSendMessageToPatientResponse SendMessageToPatient(IcSendMessageToPatientRequest request);
    }
}
