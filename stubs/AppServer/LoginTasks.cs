// Stand-in for the product's application server: the tasks the client's login uses. Accounts,
// permissions, version rows and settings are rows of the stand-in's own database; the licence
// server behind LicenseVerification is not rebuilt and always refuses.
using System;
using System.Data;
using System.Linq;
using System.Security.Authentication;
using System.ServiceModel.Security;

namespace ApplicationServerStandIn
{
    /// <summary>Authentication, user validation, versions, permissions and licence answers.</summary>
    public static class LoginTasks
    {
        public const string NoLicense = "<nolicense />This database is not licensed for this application server. Ask your administrator to register it.";

        private const string Credentials = "cyviRix.Framework.Security.UserCredentials";
        private const string Versions = "cyviRix.Framework.Interfaces.VersionInformation";
        private const string License = "cyviRix.Prm.BusinessObject.LicenseVerification";

        public static void Register(TaskServer server)
        {
            EnsureTables(server.Database.DataSet);
            server.Register(Credentials, "Authenticate", Authenticate);
            server.Register(Credentials, "ChangePassword", ChangePassword);
            server.Register(Credentials, "Logout", call => { call.Server.CloseSession(call.Login); return true; });
            server.Register("cyviRix.Prm.BusinessObject.ValidateUserTask", null, ValidateUser);
            server.Register("cyviRix.Framework.Security.SecurityAccessControl", null, AccessControl);
            server.Register(Versions, null, CheckDatabaseVersion);
            server.Register(Versions, "GetAppserverVersion", call => ServerVersion);
            server.Register(Versions, "GetServerVersions", call => typeof(TaskServer).Assembly.GetName().Name + " " + ServerVersion);
            server.Register("cyviRix.Framework.Util.VersionCheck", "FileVersion", call => new object[] { "", DateTime.UtcNow });
            server.Register("cyviRix.Framework.Replication.IsGlobalReplicationDone", null, call => Setting(call.Data, "GlobalReplicationDone") == "true");
            server.Register("cyviRix.Prm.Client.Data.PrmApplicationContext", null, call => Answer(call.Data.Tables["SystemSetting"].Copy()));
            server.Register(License, "ValidateDatabase", call => NoLicense);
            server.Register(License, "RegisterDatabase", call => false);
            server.Register(License, "RegisterAppserver", call => false);
            server.Register("cyviRix.Prm.Client.UI.PrmGeneralForms.AssociateSIDUser", "Associate", Associate);
            server.Register("cyviRix.Prm.Client.UI.PrmGeneralForms.MobileSetup", "Setup", call =>
                new object[] { (Guid?)call.Server.Mobile.IssueToken((string)SessionAccount(call)["Login"]), call.Server.Mobile.Url, MobileService.ApiKey });
            server.Register("cyviRix.Framework.Audit.Auditing", "WriteAudit", call =>
            {
                call.Data.Tables["Audit"].Rows.Add(call.Args[0], call.Args[1], call.Args[2], call.Login, DateTime.Now);
                return true;
            });
        }

        /// <summary>args: SID, internal name. Creates the application user of a new database and maps the SID's account to it.</summary>
        private static object Associate(TaskCall call)
        {
            DataRow account = SessionAccount(call);
            Guid personUid = Guid.NewGuid();
            DataRow user = call.Data.Tables["UserPRM"].NewRow();
            user["PersonUid"] = personUid;
            user["InternalName"] = call.Args[1];
            call.Data.Tables["UserPRM"].Rows.Add(user);
            account["PersonUid"] = personUid;
            return personUid;
        }

        /// <summary>Adds the server's own tables (accounts, permissions, versions, settings, audit) when the database lacks them.</summary>
        private static void EnsureTables(DataSet data)
        {
            Ensure(data, "ServerLogin", ("Login", typeof(string)), ("Domain", typeof(string)), ("Password", typeof(string)), ("SID", typeof(string)),
                ("PersonUid", typeof(Guid)), ("PasswordExpirationInDays", typeof(int)), ("ForceChangePassword", typeof(bool)), ("IntegratedLogin", typeof(bool)), ("RequireMFA", typeof(bool)));
            Ensure(data, "AccessControl", ("PersonUid", typeof(Guid)), ("Permission", typeof(string)), ("Allow", typeof(bool)), ("Mask", typeof(int)));
            Ensure(data, "VersionInfo", ("PRMVersion", typeof(string)), ("PRMSeq", typeof(int)), ("PRMBuild", typeof(string)), ("ReleaseName", typeof(string)), ("Vendor", typeof(string)),
                ("Status", typeof(int)), ("Message", typeof(string)), ("LoginMessage", typeof(string)), ("CustomerNumber", typeof(string)));
            Ensure(data, "SystemSetting", ("Name", typeof(string)), ("Value", typeof(string)));
            Ensure(data, "Audit", ("Text", typeof(string)), ("Category", typeof(string)), ("RecordUid", typeof(Guid)), ("Login", typeof(string)), ("Date", typeof(DateTime)));
        }

        internal static void Ensure(DataSet data, string name, params (string Name, Type Type)[] columns)
        {
            if (!data.Tables.Contains(name))
            {
                DataTable table = data.Tables.Add(name);
                foreach (var column in columns)
                {
                    table.Columns.Add(column.Name, column.Type);
                }
            }
        }

        /// <summary>This stand-in's version: that of the release it stands in for.</summary>
        public static string ServerVersion
        {
            get { return typeof(TaskServer).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>args: user, domain, password, useCurrentUser. Answers token, SID, days to expiry, force change.</summary>
        private static object Authenticate(TaskCall call)
        {
            DataRow account = FindAccount(call.Data, (string)call.Args[0], (string)call.Args[1]);
            bool useCurrentUser = (bool)call.Args[3];
            bool accepted = account != null && (useCurrentUser
                ? (bool)account["IntegratedLogin"]
                : (string)account["Password"] == (string)call.Args[2]);
            if (!accepted)
            {
                // What the server's secured channel raises when the credentials are refused.
                throw new SecurityNegotiationException("The user name or password is incorrect.");
            }
            return new object[]
            {
                call.Server.OpenSession((string)account["Login"]),
                account["SID"],
                account["PasswordExpirationInDays"],
                account["ForceChangePassword"]
            };
        }

        /// <summary>args: user, domain, old password, new password.</summary>
        private static object ChangePassword(TaskCall call)
        {
            DataRow account = FindAccount(call.Data, (string)call.Args[0], (string)call.Args[1]);
            if (account == null || (string)account["Password"] != (string)call.Args[2])
            {
                throw new SecurityNegotiationException("The user name or password is incorrect.");
            }
            if (string.IsNullOrEmpty((string)call.Args[3]))
            {
                throw new InvalidOperationException("The new password does not meet the password policy.");
            }
            account["Password"] = call.Args[3];
            account["ForceChangePassword"] = false;
            return new object[] { call.Server.OpenSession((string)account["Login"]), account["SID"], account["PasswordExpirationInDays"], false };
        }

        /// <summary>The application users mapped to the session's account, a row each.</summary>
        private static object ValidateUser(TaskCall call)
        {
            DataRow account = SessionAccount(call);
            DataTable users = call.Data.Tables["UserPRM"];
            var table = new DataTable("ValidateUser");
            table.Columns.Add("PersonUid", typeof(Guid));
            table.Columns.Add("UserPRMCount", typeof(int));
            table.Columns.Add("Login", typeof(string));
            foreach (string column in new[] { "InternalName", "SignatureTypeID", "TodayProviderSignatureUid", "PermanentProviderSignatureUid", "ReplicationContext", "IsProviderUser", "ClinicCenterUid", "UserIsCacheUser", "IsReplicationDatabaseNull" })
            {
                if (users.Columns.Contains(column))
                {
                    table.Columns.Add(column, users.Columns[column].DataType);
                }
            }
            var mapped = users.Rows.Cast<DataRow>().Where(u => u.RowState != DataRowState.Deleted && u["PersonUid"].Equals(account["PersonUid"])).ToList();
            foreach (DataRow user in mapped)
            {
                DataRow row = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    if (users.Columns.Contains(column.ColumnName))
                    {
                        row[column.ColumnName] = user[column.ColumnName];
                    }
                }
                row["UserPRMCount"] = users.Rows.Count;
                row["Login"] = account["Login"];
                table.Rows.Add(row);
            }
            if (mapped.Count == 0)
            {
                DataRow row = table.NewRow();
                row["UserPRMCount"] = users.Rows.Count;
                row["Login"] = account["Login"];
                table.Rows.Add(row);
            }
            return Answer(table);
        }

        /// <summary>args: person. The person's permission rows.</summary>
        private static object AccessControl(TaskCall call)
        {
            SessionAccount(call);
            DataTable permissions = call.Data.Tables["AccessControl"].Clone();
            foreach (DataRow row in call.Data.Tables["AccessControl"].Select("PersonUid = '" + (Guid)call.Args[0] + "'"))
            {
                permissions.ImportRow(row);
            }
            return Answer(permissions);
        }

        /// <summary>The database's version rows, SQL versions, login message, customer and common database, as seven tables.</summary>
        private static object CheckDatabaseVersion(TaskCall call)
        {
            SessionAccount(call);
            DataRow info = call.Data.Tables["VersionInfo"].Rows[0];
            var answer = new DataSet();
            DataTable version = call.Data.Tables["VersionInfo"].Copy();
            version.TableName = "Version";
            answer.Tables.Add(version);
            answer.Tables.Add(Single("SqlVersion", "SQL Version String", "In-memory database of the application-server stand-in"));
            answer.Tables.Add(Single("SqlVersionNumber", "SQL Version Number", Environment.Version.ToString()));
            answer.Tables.Add(Single("LoginMessage", "LoginMessage", info["LoginMessage"]));
            answer.Tables.Add(new DataTable("ChangeTracking"));
            answer.Tables.Add(Single("Customer", "CustomerNumber", info["CustomerNumber"]));
            DataTable common = Single("CommonDatabase", "Server", Environment.MachineName);
            common.Columns.Add("Database", typeof(string));
            common.Rows[0]["Database"] = call.Data.DataSetName;
            answer.Tables.Add(common);
            return answer;
        }

        private static DataTable Single(string name, string column, object value)
        {
            var table = new DataTable(name);
            table.Columns.Add(column, value is DBNull ? typeof(string) : value.GetType());
            table.Rows.Add(value);
            return table;
        }

        private static DataSet Answer(DataTable table)
        {
            var answer = new DataSet();
            answer.Tables.Add(table);
            return answer;
        }

        private static string Setting(DataSet data, string name)
        {
            return data.Tables["SystemSetting"].Rows.Cast<DataRow>().Where(r => (string)r["Name"] == name).Select(r => (string)r["Value"]).FirstOrDefault();
        }

        internal static DataRow SessionAccount(TaskCall call)
        {
            DataRow account = call.Login == null ? null : FindAccount(call.Data, call.Login, null);
            if (account == null)
            {
                throw new AuthenticationException("The session is not authenticated.");
            }
            return account;
        }

        private static DataRow FindAccount(DataSet data, string login, string domain)
        {
            return data.Tables["ServerLogin"].Rows.Cast<DataRow>().FirstOrDefault(r =>
                string.Equals((string)r["Login"], login, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(domain) || string.Equals(Convert.ToString(r["Domain"]), domain, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
