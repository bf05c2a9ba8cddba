using System;
using System.Diagnostics;
using System.IO;
using cyviRix.Framework.Context;
using cyviRix.Framework.Service;

namespace cyviRix.Framework.Util
{
    /// <summary>Compares the versions of this client with those of the application server.</summary>
    public static class VersionCheck
    {
        /// <summary>True when both versions are equal, ignoring the build and revision parts when asked to.</summary>
        public static bool CompareVersions(string serverVersion, string clientVersion, bool ignoreBuild, bool ignoreRevision)
        {
            if (!Version.TryParse(serverVersion, out Version server) || !Version.TryParse(clientVersion, out Version client))
            {
                return string.Equals(serverVersion, clientVersion, StringComparison.OrdinalIgnoreCase);
            }
            return server.Major == client.Major && server.Minor == client.Minor
                && (ignoreBuild || server.Build == client.Build)
                && (ignoreRevision || server.Revision == client.Revision);
        }

        /// <summary>
        /// Compares the file version of a program file here with the server's copy and gives the
        /// server's clock difference in seconds. A file that neither side has counts as equal.
        /// </summary>
        public static bool CompareVersion(string fileName, PRMServerContext server, ref string localVersion, ref string remoteVersion, ref int timeDifference)
        {
            localVersion = FileVersion(fileName);
            object[] answer = SyncTaskManagerClient.StartSyncTaskWithMethod<object[]>(server, typeof(VersionCheck), "FileVersion", fileName);
            remoteVersion = (string)answer[0];
            timeDifference = (int)((DateTime)answer[1] - DateTime.UtcNow).TotalSeconds;
            return localVersion == remoteVersion;
        }

        private static string FileVersion(string fileName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileVersion : "";
        }
    }
}
