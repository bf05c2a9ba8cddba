using System;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The SMS service: its activation and licence.</summary>
    public interface ISmsClientEndpoint
    {
        bool Activate(Guid integrationPartnerUid);

        bool IsSMSServiceLicensed();
    }
}
