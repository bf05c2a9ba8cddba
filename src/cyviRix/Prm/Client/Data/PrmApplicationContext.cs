using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Framework.Context;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Framework.Security;
using cyviRix.Framework.Service;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners.PatientFormsService;
using Neo.Core;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>
    /// The state of the running client: its main window, its services, the connection to the
    /// application server and what the server told it at login.
    /// </summary>
    public class PrmApplicationContext : IClientRuntimeContextProvider
    {
        private Dictionary<string, string> systemSettings = new Dictionary<string, string>();

        public ClientRuntimeContext RuntimeContext { get; private set; }

        ClientRuntimeContext IClientRuntimeContextProvider.ClientRuntimeContext => RuntimeContext;

        public IMainForm IMainForm { get; private set; }

        /// <summary>The menu and toolbar images of the main window.</summary>
        public ImageList MenuToolbarImageList
        {
            get { return IMainForm.MenuToolbarImageList; }
        }

        /// <summary>The main window as a form, for marshalling calls to its thread.</summary>
        public Form MainForm
        {
            get { return IMainForm as Form; }
        }

        public IPrmDependencyService DependencyService { get; set; }

        public IPatientFormsService PatientFormsService { get; private set; }

        public UserCredentials UserCredentials { get; set; }

        public SecurityAccessControl SecurityAccessControl { get; private set; }

        public CurrentUser CurrentUser { get; private set; }

        /// <summary>The spread layouts kept with the common settings (Spread.xml).</summary>
        public XmlDoc SpreadXml { get; private set; }

        public string DBVersion { get; set; }

        public string ReleaseName { get; set; }

        public string ExtraVersion { get; set; }

        public string SQLVersion { get; set; }

        public string SQLVersionNumber { get; set; }

        public string CommonDatabaseString { get; set; }

        public string AppserverVersions { get; set; }

        /// <summary>True when the "LimitFileAccess" system setting is "true": the user may not open the program's folders.</summary>
        public bool LimitFileAccess
        {
            get { return systemSettings.TryGetValue("LimitFileAccess", out string value) && string.Equals(value, "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>Whether the program was installed by ClickOnce.</summary>
        public bool IsClickOnce
        {
            get { return System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed; }
        }

        public bool IsNetworkDeployed
        {
            get { return System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed; }
        }

        /// <summary>The application server and database of the session, as a sentence.</summary>
        public string GetConnectedAppserver()
        {
            if (RuntimeContext == null)
            {
                return "Not connected to an application server.";
            }
            PRMServerContext server = RuntimeContext.Server;
            return string.Format("Connected to application server {0}:{1}, database {2} on {3}{4}", server.Server, server.Port, server.DatabaseName, server.DatabaseServer, server.IsCached ? " (cached)" : "");
        }

        /// <summary>How long the client has been running.</summary>
        public string GetUptime()
        {
            TimeSpan uptime = DateTime.Now - Process.GetCurrentProcess().StartTime;
            return string.Format("Client uptime: {0}d {1:hh\\:mm\\:ss}", uptime.Days, uptime);
        }

        /// <summary>The machine, operating system and runtime; with <paramref name="detailed"/> also the processors and user.</summary>
        public string GetSystemInformation(bool detailed)
        {
            string text = string.Format("Machine {0}, {1}, {2}-bit, CLR {3}", Environment.MachineName, Environment.OSVersion, IntPtr.Size * 8, Environment.Version);
            if (detailed)
            {
                text += string.Format(", {0} processors, user {1}", Environment.ProcessorCount, Environment.UserName);
            }
            return text;
        }

        /// <summary>The versions of the client's own programs, a line each.</summary>
        public string GetMainVersions()
        {
            return string.Join(Environment.NewLine, new[] { typeof(PrmApplicationContext).Assembly, typeof(ObjectContext).Assembly }
                .Select(a => a.GetName().Name + " " + a.GetName().Version));
        }

        /// <summary>Loads the logged-in user again from the database; false with a message when that fails.</summary>
        public bool LoadCurrentUser(out string message, bool silent)
        {
            try
            {
                CurrentUser = CurrentUser.Load(RuntimeContext.CurrentUserGuid);
                message = null;
                return true;
            }
            catch (Exception ex)
            {
                message = "The user could not be loaded: " + ex.Message;
                Logging.LogException(message, ex);
                return false;
            }
        }

        public void SetMainForm(IMainForm mainForm)
        {
            IMainForm = mainForm;
        }

        public void SetPatientFormsService(IPatientFormsService patientFormsService)
        {
            PatientFormsService = patientFormsService;
        }

        /// <summary>
        /// Sets up the connection from the named values of a database entry ("application
        /// server", "remoteport", "isCached", ...); null drops the connection.
        /// </summary>
        public void InitRuntimeContext(NameObjectCollection nameValues)
        {
            if (nameValues == null)
            {
                RuntimeContext = null;
                return;
            }
            bool isCached = Convert.ToBoolean(nameValues["isCached"] ?? false);
            var server = new PRMServerContext(
                Convert.ToString(nameValues["application server"]),
                Convert.ToInt32(nameValues["remoteport"] ?? 0),
                Convert.ToString(nameValues["database server"]),
                Convert.ToString(nameValues["serverDB"]),
                isCached);
            RuntimeContext = new ClientRuntimeContext(server, isCached);
        }

        /// <summary>
        /// Authenticates the user with the application server, or, when <see cref="UserCredentials"/>
        /// asks for it, changes the password. The server's session is kept with the server context;
        /// <paramref name="connectDatabase"/> marks the database as opened for this session.
        /// </summary>
        public object Login(bool useCurrentUser, string userName, string password, string domain, bool connectDatabase, bool silent)
        {
            PRMServerContext server = RuntimeContext.Server;
            // A password change asked for through UserCredentials applies to this login only.
            UserCredentials request = UserCredentials;
            UserCredentials = null;
            object[] answer;
            if (request != null && request.ForceChangePassword && request.NewPassword != null)
            {
                answer = SyncTaskManagerClient.StartSyncTaskWithMethod<object[]>(server, typeof(UserCredentials), "ChangePassword", userName, domain, password, request.NewPassword);
            }
            else
            {
                answer = SyncTaskManagerClient.StartSyncTaskWithMethod<object[]>(server, typeof(UserCredentials), "Authenticate", userName, domain, password, useCurrentUser);
            }
            server.SessionToken = (string)answer[0];
            RuntimeContext.DatabaseConnected = connectDatabase;
            UserCredentials = new UserCredentials(userName, password, domain)
            {
                SID = (string)answer[1],
                PasswordExpirationInDays = (int)answer[2],
                ForceChangePassword = (bool)answer[3]
            };
            return UserCredentials;
        }

        public void LoadSpreadXml()
        {
            SpreadXml = CommonStorageLib.OpenXml("Spread.xml");
        }

        public ObjectContext CreateDefaultObjectContext()
        {
            return new ObjectContext(ObjectContextFactory.DataStore);
        }

        /// <summary>Loads the permissions the server grants the person.</summary>
        public void LoadAccessControl(Guid personUid)
        {
            using (var serializer = SyncTaskManagerClient.StartSyncTaskPDSS(RuntimeContext.Server, typeof(SecurityAccessControl), personUid))
            using (DataSet dataSet = serializer.LoadIntoNewDataSet())
            {
                SecurityAccessControl = new SecurityAccessControl(dataSet.Tables[0].Copy());
            }
        }

        /// <summary>Opens the database of the logged-in session and loads the current user.</summary>
        public bool InitDatabase(IWin32Window owner, out string error)
        {
            error = null;
            try
            {
                ObjectContextFactory.DataStore = SyncTaskManagerClient.GetDataStore(RuntimeContext.Server);
                CurrentUser = CurrentUser.Load(RuntimeContext.CurrentUserGuid);
                return true;
            }
            catch (Exception ex)
            {
                error = "The database could not be opened: " + ex.Message;
                return false;
            }
        }

        /// <summary>Loads the system settings (name and value rows) of the database.</summary>
        public void LoadSystemSettings()
        {
            using (var serializer = SyncTaskManagerClient.StartSyncTaskPDSS(RuntimeContext.Server, typeof(PrmApplicationContext), "LoadSystemSettings"))
            using (DataSet dataSet = serializer.LoadIntoNewDataSet())
            {
                systemSettings = dataSet.Tables[0].Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"], r => Convert.ToString(r["Value"]));
            }
        }

        /// <summary>True when the hidden feature is listed in the "HiddenFeatures" system setting (comma separated).</summary>
        public bool CheckHiddenFeatures(string feature)
        {
            return systemSettings.TryGetValue("HiddenFeatures", out string features)
                && features.Split(',').Any(f => string.Equals(f.Trim(), feature, StringComparison.OrdinalIgnoreCase));
        }

        public string GetMemoryStats(bool includeForms)
        {
            Process process = Process.GetCurrentProcess();
            string stats = string.Format("Memory {0:N0} KB, managed {1:N0} KB", process.WorkingSet64 / 1024, GC.GetTotalMemory(false) / 1024);
            if (includeForms)
            {
                stats += string.Format(", forms {0}", Application.OpenForms.Count);
            }
            return stats;
        }

        /// <summary>Ends the session with the server and drops the connection.</summary>
        public void Exit()
        {
            if (RuntimeContext?.Server?.SessionToken != null)
            {
                try
                {
                    SyncTaskManagerClient.StartSyncTaskWithMethod<bool>(RuntimeContext.Server, typeof(UserCredentials), "Logout");
                }
                catch (Exception ex)
                {
                    Logging.LogException("Logout failed: ", ex);
                }
            }
            CurrentUser = null;
            InitRuntimeContext(null);
        }

        /// <summary>The notification bus of the client's screens.</summary>
        public ApplicationNotificationFactory ApplicationNotificationFactory { get; } = new ApplicationNotificationFactory();

        /// <summary>True when named fetches may answer from the server's cache.</summary>
        public bool CacheEnabled { get; set; }
    }
}
