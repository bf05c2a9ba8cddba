using System.Collections.Generic;
using cyviRix.Framework.Context;

namespace cyviRix.FrameworkBO.Services.DrFirst
{
    /// <summary>
    /// Texts patients about their prescriptions (DrFirst Apprise).
    /// </summary>
    public interface IPatientRxNotificationService
    {
        /// <summary>
        /// The numbers of <paramref name="phoneNumbers"/> (ten digits each) that can receive
        /// text messages, asked through the application server.
        /// </summary>
        List<string> CheckSMSCapabilities(PRMServerContext server, List<string> phoneNumbers);
    }
}
