using System;
using System.Windows.Forms;
using cyviRix.Framework.Service;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms
{
    /// <summary>Gets the mobile service's address and the session's token for the logged-in person from the server.</summary>
    public static class MobileSetup
    {
        /// <summary>args answered by the server: token, service URL, API key.</summary>
        public static void Setup(Form owner, Guid personUid, bool replicationDatabase)
        {
            object[] mobile = SyncTaskManagerClient.StartSyncTaskWithMethod<object[]>(PrmApplication.RuntimeContext.Server, typeof(MobileSetup), "Setup", personUid, replicationDatabase);
            PrmApplication.RuntimeContext.MobileToken = (Guid?)mobile[0];
            PrmApplication.RuntimeContext.MobileUrl = (string)mobile[1];
            PrmApplication.RuntimeContext.MobileAPIKey = (string)mobile[2];
        }
    }
}
