/*
 * Declares the portal account checks a client asks for. Separate checks cover a patient's practice
 * account and a user account, and a combined check before a message send covers both user and
 * patient.
 */
using cyviRix.FrameworkBO.InteliChart.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>Checks of patient-portal (InteliChart) accounts.</summary>
    public interface IIcAuthenticationClientEndpoint
    {
        IcAuthenticationResult CheckPersonPracticeAccount(IcAuthenticationPatientRequest request);

        IcAuthenticationResult CheckUserAccount(IcAuthenticationUserRequest request);

        IcPortalMessageSendAuthenticationResponse CheckUserAndPatientHaveActivePortalAccounts(IcPortalMessageSendAuthenticationRequest request);
    }
}
