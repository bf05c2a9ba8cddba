using System;
using cyviRix.Framework.Service;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Framework.Audit
{
    /// <summary>Writes entries to the audit trail the application server keeps.</summary>
    public static class Auditing
    {
        /// <param name="recordUid">The record the entry is about; Guid.Empty for none.</param>
        public static void WriteAudit(string text, string category, Guid recordUid)
        {
            SyncTaskManagerClient.StartSyncTaskWithMethod<bool>(PrmApplication.RuntimeContext.Server, typeof(Auditing), "WriteAudit", text, category, recordUid);
        }
    }
}
