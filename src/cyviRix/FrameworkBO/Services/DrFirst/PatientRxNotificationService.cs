using System.Collections.Generic;
using cyviRix.Framework.Context;
using cyviRix.Framework.Service;

namespace cyviRix.FrameworkBO.Services.DrFirst
{
    /// <summary>
    /// Asks the application server, which reaches DrFirst, about the patient's numbers.
    /// </summary>
    public class PatientRxNotificationService : IPatientRxNotificationService
    {
        public List<string> CheckSMSCapabilities(PRMServerContext server, List<string> phoneNumbers)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<List<string>>(server, typeof(IPatientRxNotificationService), "CheckSMSCapabilities", phoneNumbers);
        }
    }
}
