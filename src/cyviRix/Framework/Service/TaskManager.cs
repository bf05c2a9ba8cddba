using System.Collections;
using System.Data;
using cyviRix.Framework.Context;

namespace cyviRix.Framework.Service
{
    /// <summary>The tasks running in this client or on its application server, and the server's statistics.</summary>
    public static class TaskManager
    {
        /// <summary>The calls under way in this client, or (<paramref name="server"/>) the tasks the server is running.</summary>
        public static DataTable GetRunningTasks(ClientRuntimeContext runtimeContext, bool server)
        {
            if (!server)
            {
                return SyncTaskManagerClient.GetRunningCalls();
            }
            return SyncTaskManagerClient.StartSyncTaskWithMethod<DataTable>(runtimeContext.Server, typeof(TaskManager), "GetRunningTasks");
        }

        public static AppServerStatistics GetAppServerStatistics(ClientRuntimeContext runtimeContext)
        {
            object[] answer = SyncTaskManagerClient.StartSyncTaskWithMethod<object[]>(runtimeContext.Server, typeof(TaskManager), "GetAppServerStatistics");
            return new AppServerStatistics((DataTable)answer[0], (Hashtable)answer[1]);
        }
    }
}
