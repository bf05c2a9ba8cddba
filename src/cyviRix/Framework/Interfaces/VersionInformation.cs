using cyviRix.Framework.Context;
using cyviRix.Framework.Service;

namespace cyviRix.Framework.Interfaces
{
    /// <summary>Server task: the versions of the database and of the application server.</summary>
    public class VersionInformation
    {
        public enum VersionInformationAction
        {
            /// <summary>The database's version rows, SQL versions, login message and settings.</summary>
            CheckDatabaseVersion
        }

        /// <summary>The application server's program files and their versions, a line each.</summary>
        public static string GetServerVersions(PRMServerContext server)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<string>(server, typeof(VersionInformation), "GetServerVersions");
        }

        public static string GetAppserverVersion(PRMServerContext server)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<string>(server, typeof(VersionInformation), "GetAppserverVersion");
        }
    }
}
