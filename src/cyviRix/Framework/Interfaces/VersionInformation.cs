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

        /// <summary>The issue dates of the drug and product databases the server holds.</summary>
        public static string GetFDBIssueDateInfo(PRMServerContext server)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<string>(server, typeof(VersionInformation), "GetFDBIssueDateInfo");
        }

        /// <summary>The updates applied to the database, a line each.</summary>
        public static string GetDBUpdatesInformation(PRMServerContext server)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<string>(server, typeof(VersionInformation), "GetDBUpdatesInformation");
        }

        /// <summary>The assemblies loaded in the server, a line each with their files.</summary>
        public static string GetServerLoadedAssembliesWithPath(PRMServerContext server, bool includeFramework)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<string>(server, typeof(VersionInformation), "GetServerLoadedAssembliesWithPath", includeFramework);
        }

        public static string GetAppserverVersion(PRMServerContext server)
        {
            return SyncTaskManagerClient.StartSyncTaskWithMethod<string>(server, typeof(VersionInformation), "GetAppserverVersion");
        }
    }
}
