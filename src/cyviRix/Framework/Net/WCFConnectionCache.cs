using cyviRix.Framework.Service;

namespace cyviRix.Framework.Net
{
    /// <summary>The open connections to application servers.</summary>
    public static class WCFConnectionCache
    {
        /// <summary>Drops every open connection, so the next call connects anew.</summary>
        public static void Close()
        {
            SyncTaskManagerClient.CloseConnections();
        }
    }
}
