using System;

namespace cyviRix.Framework.Context
{
    /// <summary>The state of one connection of this client: its servers, the database and the logged-in user.</summary>
    public class ClientRuntimeContext : IPRMServerPairContext
    {
        public ClientRuntimeContext(PRMServerContext server, bool isCached)
        {
            Server = server;
            MasterServer = server;
            IsCached = isCached;
        }

        public PRMServerContext Server { get; private set; }

        /// <summary>The server that owns the master database; the same as <see cref="Server"/> unless cached.</summary>
        public PRMServerContext MasterServer { get; private set; }

        public PRMServerContext SiteMasterServer { get; set; }

        public bool IsCached { get; private set; }

        public bool UseRelayServer { get; set; }

        public bool IsSiteToSite { get; set; }

        public bool IsReplicationDatabase { get; set; }

        public string CustomerNumber { get; set; }

        public Guid? MobileToken { get; set; }

        public string MobileAPIKey { get; set; }

        public string MobileUrl { get; set; }

        /// <summary>The port of the mobile service, 0 when the session has none.</summary>
        public int MobilePort
        {
            get { return string.IsNullOrEmpty(MobileUrl) ? 0 : new Uri(MobileUrl).Port; }
        }

        /// <summary>The logged-in user: the context carries the user's <see cref="Login"/>.</summary>
        public ClientRuntimeContext User
        {
            get { return this; }
        }

        public Guid CurrentUserGuid { get; private set; }

        public bool IsProvider { get; private set; }

        public Guid ClinicCenterUid { get; private set; }

        public Guid SignatureUid { get; private set; }

        public Guid PrimaryPracticeUid { get; private set; }

        public string Login { get; private set; }

        public bool IsCacheUser { get; private set; }

        public string DatabaseVersion { get; private set; }

        public int DatabaseSequence { get; private set; }

        /// <summary>Set once the server has authenticated the user and opened the database.</summary>
        public bool DatabaseConnected { get; set; }

        public bool IsDatabaseConnected(bool check)
        {
            return DatabaseConnected;
        }

        public bool IsMasterServerConnected(bool check)
        {
            return MasterServer != null && DatabaseConnected;
        }

        public void SetUser(Guid person, bool isProvider, Guid clinicCenter, Guid signature, Guid primaryPractice, string login, bool cacheUser)
        {
            CurrentUserGuid = person;
            IsProvider = isProvider;
            ClinicCenterUid = clinicCenter;
            SignatureUid = signature;
            PrimaryPracticeUid = primaryPractice;
            Login = login;
            IsCacheUser = cacheUser;
        }

        public void SetDatabaseVersion(string version, int sequence)
        {
            DatabaseVersion = version;
            DatabaseSequence = sequence;
        }
    }
}
