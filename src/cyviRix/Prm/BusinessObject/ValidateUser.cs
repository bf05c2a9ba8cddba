using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A row of the ValidateUser view: an application user the signed-in account maps to, with
    /// the settings the login needs. The view is keyed by PersonUid, which is DB null in the row
    /// returned when the account maps to no user.
    /// </summary>
    [EntityTable("ValidateUser", PrimaryKey = "PersonUid")]
    public class ValidateUser : EntityObject
    {
        /// <summary>
        /// The user's person uid; Guid.Empty when DB null (no user mapped).
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The number of application users in the database.
        /// </summary>
        public int UserPRMCount
        {
            get { return GetColumnValue<int>("UserPRMCount"); }
        }

        /// <summary>
        /// The user's display name inside the application.
        /// </summary>
        public string InternalName
        {
            get { return GetColumnValue<string>("InternalName"); }
        }

        /// <summary>
        /// True when the user has no replication database.
        /// </summary>
        public bool IsReplicationDatabaseNull
        {
            get { return GetColumnValue<bool>("IsReplicationDatabaseNull"); }
        }

        /// <summary>
        /// How the user's signature is obtained at login.
        /// </summary>
        public ProviderBase.SignatureTypeIds SignatureTypeID
        {
            get { return GetColumnValue<ProviderBase.SignatureTypeIds>("SignatureTypeID"); }
        }

        /// <summary>
        /// Today's provider signature; Guid.Empty when there is none.
        /// </summary>
        public Guid TodayProviderSignatureUid
        {
            get { return GetColumnValue<Guid>("TodayProviderSignatureUid"); }
        }

        /// <summary>
        /// The permanent provider signature; Guid.Empty when there is none.
        /// </summary>
        public Guid PermanentProviderSignatureUid
        {
            get { return GetColumnValue<Guid>("PermanentProviderSignatureUid"); }
        }

        /// <summary>
        /// The replication settings XML (root with a Servers element), or null.
        /// </summary>
        public string ReplicationContext
        {
            get { return GetColumnValue<string>("ReplicationContext"); }
        }

        /// <summary>
        /// True when the user is a provider.
        /// </summary>
        public bool IsProviderUser
        {
            get { return GetColumnValue<bool>("IsProviderUser"); }
        }

        /// <summary>
        /// The user's clinic center.
        /// </summary>
        public Guid ClinicCenterUid
        {
            get { return GetColumnValue<Guid>("ClinicCenterUid"); }
        }

        /// <summary>
        /// The account login the user was validated for.
        /// </summary>
        public string Login
        {
            get { return GetColumnValue<string>("Login"); }
        }

        /// <summary>
        /// True when the user may log in to a cached (offline) client.
        /// </summary>
        public bool UserIsCacheUser
        {
            get { return GetColumnValue<bool>("UserIsCacheUser"); }
        }
    }
}
