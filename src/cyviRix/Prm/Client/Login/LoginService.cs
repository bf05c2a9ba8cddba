/*
 * Signs a desktop client in using a stored connection description. It reads the chosen database's
 * settings and configures the runtime context, with an optional remote gateway lookup and relay.
 * It then authenticates the user, checks versions and replication, loads and maps the application
 * user, resolves a signature, validates the database license and asks an MFA service whether a
 * second factor is needed. Login is the entry point: it calls the other steps in a fixed order,
 * and each step runs only while every earlier step has succeeded. Instance fields carry values
 * between the steps, and the static user properties carry the signed-in identity into the MFA
 * request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using AppService.Core.Models.Identity;
using AppService.Frameworks.Validation;
using Framework.Activation;
using cyviRix.Framework.Exceptions;
using cyviRix.Framework.Interfaces;
using cyviRix.Framework.Net;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Framework.Replication;
using cyviRix.Framework.Security;
using cyviRix.Framework.Service;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.FrameworkBO.Util;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using cyviRix.Prm.Client.UI.PrmGeneralForms;
using cyviRix.Prm.Client.UtilityLibrary;
using FrameworkBO.Util;
using log4net;
using Neo.Core;
using Neo.Framework;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Framework.Data;
using cyviRix.Framework.Util.Environment;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using cyviRix.Prm.Client;
using cyviRix.Framework.Context;
using System.Net.Sockets;
using System.Net;
using cyviRix.Framework.Aspects;
using log4net.Core;

namespace cyviRix.Prm.Client.Login
{
    /// <summary>
    /// Instance fields hold the state of one login attempt. DBConnectionXml must be set before
    /// Login is called, because Login parses it first.
    /// </summary>
    public class LoginService
    {
#pragma warning disable 1591
        protected static readonly ILog logger = Logging.MyLogger;

        /// <summary>
        /// Connection settings collected by ProcessLoginXml. SetConnectionInfo may overwrite
        /// entries from the gateway response before handing the collection to InitRuntimeContext.
        /// </summary>
        private NameObjectCollection nameValues;
        /// <summary>
        /// Filled by ControlFindDatabase.GetLoggedOnUser only when UseCurrentUser is true, and then
        /// copied into the username and domain texts.
        /// </summary>
        private string loggedOnUser;
        private string loggedOnDomain;
        /// <summary>
        /// Becomes true only when ProcessLoginXml receives an explicit document. Only in that case
        /// does SetConnectionInfo read the userelay and clientid settings and initialise the
        /// context early.
        /// </summary>
        private bool useLoginXml = false;
        /// <summary>
        /// Static, so it is shared by all instances. FixLicense resets it and f_HyperlinkClick sets
        /// it, which makes the handler ignore the first hyperlink event it gets after each reset.
        /// </summary>
        private static bool skippedFirstTime = false;
        /// <summary>
        /// NoLicense and NoFixLicense come from markers at the start of the validation text. Fixed
        /// is set by the hyperlink handler, or for replication databases, and it is the only state
        /// that keeps the FixLicense loop running.
        /// </summary>
        private enum FixLicenseState { None, NoLicense, InvalidDatabase, Fixed, NoFixLicense }
        private FixLicenseState fixedLicense = FixLicenseState.None;

        /// <summary>
        /// XML for the saved connection. Its root attributes supply loginoption, database, name,
        /// UseCurrentUser and the credentials, plus oldpassword and newpassword for a password
        /// change.
        /// </summary>
        public string DBConnectionXml { get; set; }
        /// <summary>
        /// Holds the outcome text of the last step that set it. This can be an error, a password
        /// change notice, the literal marker "ForceChangePassword", or after the MFA check either
        /// the MFA UI address or the authentication status.
        /// </summary>
        public string LoginMessage { get; set; }

        /// <summary>
        /// Set by LoadUserFromDB and sent as the external user id in the MFA request. Being static,
        /// it outlives the instance that set it.
        /// </summary>
        public static Guid UserPrmUid { get; set; }

        /// <summary>
        /// Built in Login from the selected database name, " - " and UsernameTitle. For example,
        /// "Main" and "admin" give "Main - admin".
        /// </summary>
        public static string DesktopTitle { get; set; }
        /// <summary>
        /// Set from the user's InternalName in LoadUserFromDB, and sent as the display name in the
        /// MFA request.
        /// </summary>
        public static string UsernameTitle { get; set; }

        /// <summary>
        /// Owner window passed to MobileSetup and to the signature pad add-in.
        /// </summary>
        public System.Windows.Forms.Form ParentForm { get; set; }
        /// <summary>
        /// Login name used by TryLogin and the password change, and quoted in error messages.
        /// </summary>
        private string textUsernameText { get; set; }
        /// <summary>
        /// Stays unset when UseCurrentUser is true, since only the account name and domain are
        /// looked up in that case.
        /// </summary>
        private string textPasswordText { get; set; }
        private string textDomainText { get; set; }
        private bool UseCurrentUser { get; set; }

        private string SelectedDatabaseName { get; set; }

        /// <summary>
        /// Read from application settings when the instance is created. CheckVersions accepts the
        /// database version only if it occurs as a substring of this value.
        /// </summary>
        private string expectedDBVersion = System.Configuration.ConfigurationManager.AppSettings["DatabaseVersion"];

        /// <summary>
        /// Becomes true only when the MFA service answers with no authentication status but with a
        /// UI address. Login returns it as the second tuple element.
        /// </summary>
        private bool enableMFA { get; set; }

        public LoginService()
        {
        }

        /// <summary>
        /// Copies root attributes into a new nameValues collection under the keys the runtime
        /// context reads, taken from the given document or, if none is given, from Login.xml in
        /// common storage. It returns false only when no document could be obtained. Missing ports
        /// default to 0 and a missing local flag to false. PrintSetUid and UserSettingUid are added
        /// only when present and not Guid.Empty, so readers must allow for those keys being absent.
        /// </summary>
        private bool ProcessLoginXml(XDocument LoginXML)
        {
            XDocument xDoc;
            if (LoginXML == null)
            {
                xDoc = CommonStorageLib.OpenXDocument("Login.xml");
            }
            else
            {
                xDoc = LoginXML;
                useLoginXml = true;
            }
            if (xDoc == null)
            {
                return false;
            }
            // A fresh collection on every call, so values from an earlier attempt are not carried
            // into this one.
            nameValues = new NameObjectCollection();
            // System configuration
            nameValues.Add("application server", xDoc.Root.GetAttributeValue("applicationserver"));
            nameValues.Add("remoteport", xDoc.Root.GetAttributeValue("applicationserverport", 0));
            // Local Cache
            nameValues.Add("localDB", xDoc.Root.GetAttributeValue("localdatabase"));
            nameValues.Add("localport", xDoc.Root.GetAttributeValue("applicationlocalport", 0));
            nameValues.Add("isCached", xDoc.Root.GetAttributeValue("local", false));
            nameValues.Add("localAppServer", xDoc.Root.GetAttributeValue("localAppServer"));
            nameValues.Add("localDBServer", xDoc.Root.GetAttributeValue("localDBServer"));
            nameValues.Add("userelay", xDoc.Root.GetAttributeValue("userelay"));
            nameValues.Add("clientid", xDoc.Root.GetAttributeValue("clientid"));
            // check for a default print set override
            Guid printSetUid = xDoc.Root.GetAttributeValue("PrintSetUid", Guid.Empty);
            // An empty or missing uid is not added at all, which keeps any default print set.
            if (printSetUid != Guid.Empty)
            {
                nameValues.Add("PrintSetUid", printSetUid);
            }
            Guid UserSettingUid = xDoc.Root.GetAttributeValue("UserSettingUid", Guid.Empty);
            if (UserSettingUid != Guid.Empty)
            {
                nameValues.Add("UserSettingUid", UserSettingUid);
            }
            return true;
        }

        /// <summary>
        /// Posts the user id, display name and origin address as JSON to the mobile service's MFA
        /// check endpoint, using the runtime context's token and API key as headers. It returns
        /// false and sets LoginMessage when no token exists, the status code is not a success, or
        /// anything throws; otherwise it returns true. After a true result, enableMFA tells the
        /// caller how to read LoginMessage: true means it holds the MFA UI address, otherwise it
        /// holds the authentication status.
        /// </summary>
        public bool CheckUserMFA(string OriginUrl) 
        {
            try 
            {
                // not used for cached clients
                if (PrmApplication.RuntimeContext.IsCached)
                {
                    return true;
                }

                // Without a token no authenticated request can be built, so the login fails with a
                // generic connection message.
                if (PrmApplication.RuntimeContext.MobileToken == null) 
                {
                    LoginMessage = "The login session has failed due to an error connecting to the Appserver.\nCheck the client log file for details.";
                    logger.Error(LoginMessage);
                    return false;
                }

                using (HttpClient client = new HttpClient()) 
                {
                    client.DefaultRequestHeaders.Add("Auth-Token", PrmApplication.RuntimeContext.MobileToken.ToString());
                    client.DefaultRequestHeaders.Add("ApiKey", PrmApplication.RuntimeContext.MobileAPIKey);
                    // A null mobile address becomes an empty string, which Uri rejects. The catch
                    // below then turns that into a failed check carrying the exception text.
                    client.BaseAddress = new Uri(PrmApplication.RuntimeContext.MobileUrl ?? "");
                
                    var dto = new MFARequestDto 
                    {
                        UserExternalId = UserPrmUid.ToString(),
                        UserDisplayName = UsernameTitle,
                        OriginUrl = OriginUrl
                    };

                    StringContent httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
                    // Relative path, resolved against the BaseAddress set above.
                    var requestUri = new Uri("api/v1/mfa/checkusermfa", UriKind.Relative);

                    var requestMessage = new HttpRequestMessage
                    {
                        RequestUri = requestUri,
                        Method = HttpMethod.Post,
                        Content = httpContent
                    };
                
                    // Waits on the asynchronous send with .Result, so the calling thread blocks
                    // until the response arrives.
                    using (HttpResponseMessage response = client.SendAsync(requestMessage).Result) 
                    {
                        // Wrapping the status in CommandResult lets the failure text (request
                        // address, numeric code, reason phrase) be read back through
                        // GetValidationResultErrorMessages.
                        var result = response.IsSuccessStatusCode
                            ? CommandResult.Success()
                            : CommandResult.Failure($"CheckUserMFA: '{response.RequestMessage.RequestUri}'. Code: '{(int)response.StatusCode}'. Reason: '{response.ReasonPhrase}'.");

                        if (result.IsFailure) 
                        {
                            LoginMessage = result.GetValidationResultErrorMessages();
                            var errDetail = LoginMessage;
                            // The response body goes to the log only, not to LoginMessage, and
                            // only when a positive content length is reported.
                            if (response.Content.Headers.ContentLength > 0) errDetail += response.Content.ReadAsStringAsync().Result;
                            logger.Error(errDetail);
                            return false;
                        }
                    
                        var responseBody = response.Content.ReadAsStringAsync().Result;
                        var dto_response = JsonConvert.DeserializeObject<MFAResponseDto>(responseBody);

                        // Only this combination enables MFA. A present status, or a missing status
                        // with no UI address, leaves enableMFA as it was and stores the status,
                        // possibly null, in LoginMessage.
                        if (dto_response.AuthenticationStatus == null && dto_response.UiUrl != null) 
                        {
                            LoginMessage = dto_response.UiUrl;                            
                            this.enableMFA = true;
                            return true;
                        } 
                        else 
                        {
                            LoginMessage = dto_response.AuthenticationStatus;
                        }
                    }

                    return true; 
                }
            } 
            catch (Exception ex) 
            {
                LoginMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs the whole sign-in for the connection in DBConnectionXml and returns whether the
        /// client may proceed and whether an MFA step follows. The steps run in order: settings,
        /// connection, authentication, version and replication checks, user loading, license
        /// validation and the MFA check. Each later step is skipped once connectionSet turns false,
        /// so LoginMessage holds the reason from the step that failed. The "mfavalidation" option
        /// returns (true, false) at once without connecting; "changepassword" only changes the
        /// password and always returns false.
        /// </summary>
        public (bool enableLogin, bool enableMFA) Login(string OriginUrl)
        {
            // load the login details from the ClientPC record for this DatabaseName
            XDocument xLogin = XDocument.Parse(this.DBConnectionXml);
            string loginoption = xLogin.Root.GetAttributeValue("loginoption");
            if ("mfavalidation" == loginoption)
            {
                return (true, false);
            }

            // Database.xml holds one configuration element per database section, and the one whose
            // section matches the connection's database attribute supplies the server settings.
            // For example, database="Main" selects //root/configuration[@section='Main'].
            XmlDoc xDatabaseDoc = CommonStorageLib.OpenXml("Database.xml");
            var node = xDatabaseDoc.GetNode($"//root/configuration[@section='{xLogin.Root.GetAttributeValue("database")}']");
            var selectedDatabaseScheme = (XmlElement)node;

            // Passing the element as a document makes ProcessLoginXml set useLoginXml, so
            // SetConnectionInfo will apply the relay and gateway settings.
            ProcessLoginXml(XDocument.Parse(selectedDatabaseScheme.OuterXml));
            // Only the text "true", in any letter case, selects current-user login. The name and
            // domain then come from the logged-on account, and no stored password is read.
            UseCurrentUser = xLogin.Root.GetAttributeValue("UseCurrentUser").ToLower() == "true";
            if (!UseCurrentUser)
            {
                textUsernameText = xLogin.Root.GetAttributeValue("Username");
                textDomainText = xLogin.Root.GetAttributeValue("Domain");
                textPasswordText = xLogin.Root.GetAttributeValue("Password");
            }
            else
            {
                ControlFindDatabase.GetLoggedOnUser(ref loggedOnUser, ref loggedOnDomain);
                textUsernameText = loggedOnUser;
                textDomainText = loggedOnDomain;
            }
            SelectedDatabaseName = xLogin.Root.GetAttributeValue("name");

            LoginMessage = "";
            // Must run before any server call below, because it initialises the runtime context
            // those calls use.
            bool connectionSet = SetConnectionInfo();

            string sid = string.Empty;
            // this is a one time thing on the initial login after the db is reloaded
            // handle the change password before triggering a login failure
            if (connectionSet && "changepassword" == loginoption)
            {
                // change the password for the user
                // log into the database to change the password
                try
                {
                    // Credentials are built from the stored name and domain. The password is then
                    // replaced by oldpassword and NewPassword is set, and ForceChangePassword asks
                    // the server to apply the change during this login.
                    var uc = new UserCredentials(textUsernameText, textPasswordText, textDomainText);
                    uc.ForceChangePassword = true;
                    uc.Password = xLogin.Root.GetAttributeValue("oldpassword");
                    uc.NewPassword = xLogin.Root.GetAttributeValue("newpassword");
                    PrmApplication.ApplicationContext.UserCredentials = uc;
                    // The login call is made only to carry out the change. On success LoginMessage
                    // asks the user to sign in again with the new password.
                    uc = (UserCredentials)PrmApplication.ApplicationContext.Login(false, uc.UserName, uc.Password, uc.Domain, false, false);
                    LoginMessage = $"The password for user '{textUsernameText}' was changed. Please login with the new password.";
                }
                catch (Exception ex)
                {
                    string err = $"The password for user '{textUsernameText}' was not changed.  Verify that the Old Password is correct and the New Password meets the password policy requirements.  Check the minimum password length, password complexity and password history requirements.";
                    logger.Error(err, ex);
                    LoginMessage = err;
                }
                // Success and failure both end the attempt here, so a normal login needs a new
                // call.
                connectionSet = false;
                return (connectionSet, enableMFA);
            }

            // selectedDatabaseScheme is the chosen database entry, passed on to TryLogin and CheckUser.
            if (connectionSet && !TryLogin(selectedDatabaseScheme, out sid))
            {
                // Show Login again
                WCFConnectionCache.Close();
                // A failed authentication closes cached service connections and clears the runtime
                // context, so a retry starts from fresh connection settings.
                PrmApplication.ApplicationContext.InitRuntimeContext(null);
                connectionSet = false;
            }

            // Check version
            if (connectionSet)
            {
                // CheckUser returns false only for unfinished replication or an error. Version
                // mismatches only raise a warning.
                connectionSet = CheckUser(selectedDatabaseScheme);
            }

            if (connectionSet)
            {
                // The SID from TryLogin appears only in the error message LoadUserFromDB builds
                // and in the association dialog it shows.
                connectionSet = LoadUserFromDB(sid);
                // the title is set again here because the database title is not always available inside LoadUserFromDB()
                DesktopTitle = SelectedDatabaseName + " - " + UsernameTitle;  
            }

            if (connectionSet)
            {
                // FixLicense may show a dialog and keep validating until the license passes or the
                // user closes the dialog.
                if (!FixLicense())
                {
                    connectionSet = false;
                }
            }

            if (connectionSet) 
            {
                // Runs last so it can send the UserPrmUid and UsernameTitle that LoadUserFromDB
                // has just set.
                connectionSet = CheckUserMFA(OriginUrl);
            }

            return (connectionSet, enableMFA);
        }

        /// <summary>
        /// Initialises the runtime context from nameValues and decides how the client reaches the
        /// application server. When userelay is "true" or "direct", it asks the gateway for this
        /// client id's configuration and overwrites the database and application server entries.
        /// "direct" then tries a plain TCP connection; "true", or a failed direct attempt, fills
        /// relay settings instead. It returns false with LoginMessage set when the gateway request
        /// fails, the client is inactive or the direct connection cannot be opened; any exception
        /// is logged and rethrown.
        /// </summary>
        protected bool SetConnectionInfo()
        {
            // With these defaults, and no login XML, there is no gateway lookup and only the local
            // settings are used.
            string remote = "false";
            string ClientId = "";

            if (useLoginXml)
            {
                // First initialisation, using the settings as read, before the gateway response
                // can change them.
                PrmApplication.ApplicationContext.InitRuntimeContext(nameValues);
                // This throws if the key holds null.
                remote = nameValues["userelay"].ToString();
                ClientId = nameValues["clientid"].ToString();
            }

            try
            {
                RelayServerSettings relaySetting = new RelayServerSettings()
                {
                    ServiceBusHostEnabled = false
                };

                if (remote == "true" || remote == "direct")
                {
                    string errMsg = "";
                    var DralanoGatewayURL = System.Configuration.ConfigurationManager.AppSettings["DralanoGatewayURL"];
                    // With no gateway address in app settings the built-in one is used. A
                    // configured address has the client id appended directly, so it must already
                    // end where the id belongs.
                    string Url = String.IsNullOrEmpty(DralanoGatewayURL)
                        ? $"https://gateway.example/api/appserviceconfig/{ClientId}"
                        : DralanoGatewayURL + ClientId;

                    // Decompresses gzip and deflate bodies. The true argument makes the client
                    // dispose the handler along with itself.
                    HttpClientHandler handler = new HttpClientHandler() 
                    { 
                        AutomaticDecompression = 
                            System.Net.DecompressionMethods.GZip | 
                            System.Net.DecompressionMethods.Deflate 
                    };
                    using (HttpClient client = new HttpClient(handler, true))
                    {
                        client.DefaultRequestHeaders.Add("ApiKey", "YOUR_GATEWAY_API_KEY");
                        using (HttpResponseMessage response = client.GetAsync(Url).Result)
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                var contents = response.Content.ReadAsStringAsync().Result;
                                JObject contentAsObj = JObject.Parse(contents);
                                // The explicit bool conversion throws if Active is missing, and
                                // the outer catch logs that exception and rethrows it.
                                bool Active = (bool)contentAsObj["Active"];
                                bool UsingDirect = false;
                                if (Active)
                                {
                                    nameValues["database server"] = (string)contentAsObj["DatabaseServerName"];
                                    nameValues["serverDB"] = (string)contentAsObj["DatabaseName"];
                                    string appServerUrl = (string)contentAsObj["AppServerUrl"];
                                    if (string.IsNullOrEmpty(appServerUrl) == false)
                                    {
                                        Uri uri = new Uri(appServerUrl);
                                        nameValues["application server"] = uri.Host;
                                        // The stored port is two less than the one in the
                                        // gateway's address. For example, an address on port 8002
                                        // gives remoteport 8000.
                                        nameValues["remoteport"] = uri.Port - 2;
                                    }

                                    if (remote == "direct")
                                    {
                                        try
                                        {
                                            using (TcpClient tc = new TcpClient())
                                            {
                                                // Only opens and closes a socket to confirm the
                                                // server accepts connections; no data is sent.
                                                tc.Connect(nameValues["application server"].ToString(), Convert.ToInt32(nameValues["remoteport"]));
                                                tc.Close();
                                                UsingDirect = true;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // UsingDirect stays false here, so the relay settings
                                            // are still filled below. The non-empty errMsg then
                                            // makes the method return false anyway.
                                            errMsg = $"Direct client connection is not open for client '{ClientId}' at {string.Format("'{0}' '{1}'", nameValues["application server"], Convert.ToInt32(nameValues["remoteport"]))}";
                                        }
                                    }

                                    if (!UsingDirect)
                                    {
                                        string relayUrl = (string)contentAsObj["AzureRelayAppServerUrl"];
                                        relaySetting.RelayHostUrl = relayUrl.Replace("https://", "").TrimEnd(new char[] { '/' });
                                        relaySetting.RelayAuthIssuerName = (string)contentAsObj["AzureAccessKeyIssuer"];
                                        relaySetting.RelayAuthIssuerSecret = (string)contentAsObj["AzureAccessKey"];
                                        relaySetting.ServiceBusHostEnabled = true;
                                    }
                                }
                                else
                                {
                                    // An inactive client reports its last renewal date. It is
                                    // shown in local time when it parses, and as received
                                    // otherwise.
                                    string dateField = (string)contentAsObj["LastRenewDate"];
                                    if (DateTime.TryParse(dateField, out DateTime lastRenewDate))
                                        dateField = lastRenewDate.ToLocalTime().ToString();                                    

                                    errMsg = "ClientId " + ClientId + " has not been active since " + dateField;
                                }
                            }
                            else
                            {
                                errMsg = string.Format("ClientId '{0}' is not available - '{1}'", ClientId, response.StatusCode);
                            }
                        }
                    }
                    // Any error text from the gateway branch ends the method before the runtime
                    // context is initialised a second time.
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        logger.Error(errMsg);
                        LoginMessage = errMsg;
                        return false;
                    }
                }

                // first load rules required for the local cache support
                PrmApplication.ApplicationContext.InitRuntimeContext(nameValues);
                // True only when the relay branch ran. Otherwise ServiceBusHostEnabled keeps the
                // false it was given at construction.
                PrmApplication.RuntimeContext.UseRelayServer = relaySetting.ServiceBusHostEnabled;

                // override the relay server setting to answer not connected before trying to connect
                PrmApplication.RuntimeContext.Server.RelayServer = relaySetting;
            }
            catch (Exception wex)
            {
                logger.Error("UseRelay client connection error: " + wex.Message);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Authenticates the stored credentials through the application context and returns the
        /// user's SID in the out parameter. It returns false when the database is not reachable,
        /// when the server demands a password change, or when authentication throws. In each of
        /// these cases except the database check it sets LoginMessage. Exceptions map to messages:
        /// security negotiation failures name the user and domain, missing endpoints name the
        /// selected database, and any other exception passes its own message through.
        /// </summary>
        protected bool TryLogin(XmlElement selectedDatabaseScheme, out string SID)
        {
            var server = PrmApplication.RuntimeContext.Server;
            // The SID stays empty if authentication throws before it is assigned.
            SID = string.Empty;
            try
            {
                UserCredentials uc = new UserCredentials(textUsernameText);
                uc = (UserCredentials)PrmApplication.ApplicationContext.Login(UseCurrentUser, textUsernameText, textPasswordText, textDomainText, true, false);
                SID = uc.SID;
                logger.Info("The user " + uc.UserName + " with SID" + SID + " was authenticated.");

                // Zero or more days triggers the warning, and negative values show nothing. The
                // warning appears even if a later check fails.
                if (uc.PasswordExpirationInDays >= 0)
                {
                    System.Windows.Forms.MessageBox.Show("Your password is set to expire in " + uc.PasswordExpirationInDays.ToString() + " days.  You need to change the password before it expires.");
                }

                // there is no way to login without a database available
                if (!PrmApplication.RuntimeContext.IsDatabaseConnected(true))
                {
                    return false;
                }

                if (uc.ForceChangePassword)
                {
                    logger.Info("ForceChangePassword was returned by the server.");
                    // The literal text "ForceChangePassword" in LoginMessage marks this case,
                    // which sets it apart from the error messages below.
                    LoginMessage = "ForceChangePassword";
                    return false;
                }
            }
            catch (Exception ex)
            {
                string msg = "The user '" + textUsernameText + "' on the domain '" + textDomainText + "' was not authenticated.";
                if (ex is System.ServiceModel.Security.SecurityNegotiationException)
                {
                    logger.Error(msg, ex);
                    LoginMessage = msg;
                }
                else if (ex is System.ServiceModel.EndpointNotFoundException)
                {
                    msg = "The database connection information for '" + SelectedDatabaseName + "' is not valid.";
                    logger.Error(msg, ex);
                    LoginMessage = msg;
                }
                else
                {
                    logger.Error(msg, ex);
                    LoginMessage = ex.Message;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads extra version data, runs CheckVersions and shows its result, then for cached
        /// clients requires that global replication has finished. Version or clock mismatches only
        /// produce message boxes and do not fail the login. False comes only from unfinished
        /// replication or an exception, and the exception text is shown to the user.
        /// </summary>
        protected bool CheckUser(XmlElement selectedDatabaseScheme)
        {
            try
            {
                // this is used when the low level Framework version matching is passed.  It provides additional version matching between the client and server
                PrmApplication.ApplicationContext.LoadSpreadXml();

                string versionMismatches;
                int timeDifference = 0;
                // Allowed clock skew is 600 seconds (10 minutes) for cached clients and 3540
                // seconds (59 minutes) otherwise.
                int maxDifferenceInSeconds = (PrmApplication.RuntimeContext.IsCached) ? 600 : 3540;
                if (!CheckVersions(selectedDatabaseScheme, out versionMismatches, out timeDifference))
                {
                    string msg = "The following version mismatches were found:\n" + versionMismatches + "\n\n" +
                                     "Please contact Dralano support to correct this issue. \nPress OK to continue.";
                    if (PrmApplication.RuntimeContext.IsCached)
                    {
                        msg += "\n\nReplication will be halted until the versions match.";
                    }
                    // The clock difference is reported in whole minutes through integer division.
                    // For example, 4000 seconds exceeds 3540 and is shown as 66 minutes.
                    timeDifference = Math.Abs(timeDifference);
                    if (timeDifference > maxDifferenceInSeconds)
                    {
                        msg += string.Format("\n\nThe time on this system does not match the time on the server ({0} minutes difference). Please adjust the time accordingly.", timeDifference / 60);
                    }
                    // Stores the mismatch text in ExceptionUI.versionMismatch, so it can be read
                    // outside this method.
                    ExceptionUI.versionMismatch = versionMismatches;
                    System.Windows.Forms.MessageBox.Show(msg, "Product Version Check", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                else
                {
                    if (Math.Abs(timeDifference) > maxDifferenceInSeconds)
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format("\n\nThe time on this system does not match the time on the server ({0} minutes difference). Please adjust the time accordingly.", timeDifference / 60));
                    }
                }

                // this is a cached client and the replication needs to complete 1 successful cycle
                if (PrmApplication.RuntimeContext.IsCached)
                {
                    // trigger a sync runtask to determine if the replication is done
                    using (PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        // Runs IsGlobalReplicationDone on the server inside a default object
                        // context and treats its result as a bool.
                        bool done = (bool)SyncTaskManagerClient.StartSyncTask(PrmApplication.RuntimeContext.Server, typeof(IsGlobalReplicationDone));
                        if (!done)
                        {
                            System.Windows.Forms.MessageBox.Show("Replication has not completed yet.\nPlease verify that replication has been configured for this machine.", "Product Error");
                            return false;
                        }
                    }
                }
            }
            catch (Exception wfcex)
            {
                System.Windows.Forms.MessageBox.Show("Error validating versions: " + wfcex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves the application user for the authenticated account and sets up the runtime
        /// user. It fetches ValidateUser rows and handles an account with no mapped person: an
        /// error, a refusal on cached clients, or associating the first user. When several rows
        /// match, the user picks one; the logon permission is then required. It then resolves the
        /// signature, applies the replication context, calls SetUser, records a session row and
        /// registers the application server, with errors in that last part only logged. SQL errors
        /// wrapped as the inner exception are shown and return false; any other exception is
        /// rethrown.
        /// </summary>
        protected bool LoadUserFromDB(string sid)
        {
            try
            {
                using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    IEntityObjectList<ValidateUser> list = null;
                    ValidateUser user = null;
                    Guid personUid = Guid.Empty;

                    // don't keep this object around in the local object store the next time the database is changed (sometimes the UserName
                    // does not change between databases)
                    objectContext.UnMarkAsLoaded(typeof(ValidateUser));

                    using (PrmDataSetSerializer pdss = SyncTaskManagerClient.StartSyncTaskPDSS(PrmApplication.RuntimeContext.Server, typeof(ValidateUserTask)))
                    {
                        // Loads the task result into this context's object store and takes the
                        // ValidateUser entity list from it.
                        list = (IEntityObjectList<ValidateUser>)pdss.LoadIntoObjectStore(objectContext, false, false);
                    }

                    if (list.Count == 0)
                    {
                        // No rows at all is treated as a defect. The exception is not a SQL error,
                        // so the outer catch rethrows it.
                        throw new ApplicationException("Developer: ValidateUser should ALWAYS return a row");
                    }

                    user = list[0];
                    // A null PersonUid on the first row means the account is not linked to a
                    // person record.
                    if (user.IsDBNullValue("PersonUid"))
                    {
                        // this is not a provider user
                        if (user.UserPRMCount > 0)
                        {
                            // the user had a login to map to items in UserPRMSystem and UserPRMSite
                            string error = "There are no application users mapped to the Directory user '" + textUsernameText + "'\n SID '" + sid + "'";
                            logger.Error(error);
                            LoginMessage = error;
                            return false;
                        }

                        // Cached clients stop here with a message instead of offering to associate
                        // the account.
                        if (PrmApplication.RuntimeContext.IsCached)
                        {
                            System.Windows.Forms.MessageBox.Show("There are no users in the local database.\nPlease verify that replication has been configured for this machine.", "Product Error");
                            return false;
                        }

                        // this is a new database that has no users defined yet, this is the first login
                        // and the application user for all systems needs to be defined
                        using (AssociateSIDUser asu = new AssociateSIDUser(objectContext))
                        {
                            string userInternalName;
                            // The dialog returns the chosen personUid, and cancelling aborts the
                            // login. Because personUid is set here, the later fallback to
                            // user.PersonUid does not run.
                            if (asu.ShowDialog(null, textUsernameText, sid, out personUid, out userInternalName) == DialogResult.Cancel)
                            {
                                return false;
                            }
                        }

                        // The rows are fetched again after association so that user reflects the
                        // new mapping.
                        using (PrmDataSetSerializer pdss = SyncTaskManagerClient.StartSyncTaskPDSS(PrmApplication.RuntimeContext.Server, typeof(ValidateUserTask)))
                        using (DataSet dataSet = pdss.LoadIntoNewDataSet())
                        {
                            list = (IEntityObjectList<ValidateUser>)objectContext.FetchEntityList(dataSet, true, true);
                            user = list[0];
                        }
                    }

                    // Stays Guid.Empty and is passed unchanged to SetUser.
                    Guid primaryPracticeUid = Guid.Empty;
                    // Several rows mean the account maps to several users. The LogonOptions form
                    // lets the operator choose one, and that user's row is then read from the
                    // context by its uid.
                    if ((null != user) && (list.Count > 1))
                    {
                        LogonOptions lo = new LogonOptions(objectContext);
                        using (FormEdit formEdit = new FormEdit("Select Login User", Guid.Empty, lo))
                        {
                            formEdit.IsNew = true;
                            lo.Init(textUsernameText, list);
                            DialogResult result = formEdit.ShowDialog();
                            if (result == DialogResult.Cancel)
                            {
                                return false;
                            }
                            personUid = lo.UserUid;
                            user = objectContext.GetObjectFromTable<ValidateUser>(personUid, (Neo.Core.ObjectContext.LoadRules)3);
                        }
                    }
                    else if (personUid == Guid.Empty)
                    {
                        // With a single row and no association, the person is the one on that row.
                        personUid = user.PersonUid;
                    }

                    if (null != user)
                    {
                        UsernameTitle = user.InternalName;
                    }

                    // Access control must be loaded for personUid before the logon permission can
                    // be read.
                    PrmApplication.ApplicationContext.LoadAccessControl(personUid);

                    // verify the user has log on rights to the application
                    if (!PrmApplication.ApplicationContext.SecurityAccessControl.GetPermission("logon").Allow)
                    {
                        string permission = PrmApplication.ApplicationContext.SecurityAccessControl.GetPermission("logon").Mask.ToString();
                        logger.Error(String.Format("Security access control permission denied for uid {0} The permission was {1}", personUid, permission));

                        logger.Error("The user '" + textUsernameText + "' was denied access to the database '" + SelectedDatabaseName + "'");
                        LoginMessage = "Access denied to '" + SelectedDatabaseName + "'";
                        return false;
                    }

                    // log on was successful
                    bool replDB = user?.IsReplicationDatabaseNull == true;

                    // replDB is true only when user exists and its IsReplicationDatabaseNull flag
                    // is true. The same value is stored on the runtime context after SetUser.
                    MobileSetup.Setup(ParentForm, personUid, replDB);

                    // The signature depends on the user's SignatureTypeID. Nonattestor takes
                    // today's signature, and Permanent takes the permanent one and asks only if
                    // none exists. AskEveryTime, or AskIfTodayIsBlank with no signature today,
                    // always asks, and any other type takes today's signature. Refusing a required
                    // signature aborts the login.
                    Guid signatureUid;
                    if (user == null) signatureUid = Guid.Empty;
                    else if (user.SignatureTypeID == ProviderBase.SignatureTypeIds.Nonattestor) signatureUid = user.TodayProviderSignatureUid;
                    else if (user.SignatureTypeID == ProviderBase.SignatureTypeIds.Permanent)
                    {
                        signatureUid = user.PermanentProviderSignatureUid;
                        if (signatureUid == Guid.Empty)
                        {
                            if (!this.SolicitSignature(objectContext, user, out signatureUid)) return false;
                        }
                    }
                    else if (user.SignatureTypeID == ProviderBase.SignatureTypeIds.AskEveryTime ||
                         (user.SignatureTypeID == ProviderBase.SignatureTypeIds.AskIfTodayIsBlank && user.TodayProviderSignatureUid == Guid.Empty))
                    {
                        if (!this.SolicitSignature(objectContext, user, out signatureUid)) return false;
                    }
                    else signatureUid = user.TodayProviderSignatureUid;

                    // replication context has to be processed before we set the user, as the set would
                    // update SiteMasterServer once for the first user, then a second time for the DB User.
                    if (!string.IsNullOrEmpty(user.ReplicationContext))
                    {
                        // The XML needs a Servers element with an optional SiteToSite flag
                        // (default false). Its MasterServer child gives the application server,
                        // port (default 0), database server and database name.
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(user.ReplicationContext);
                        XmlElement xmlServers = (XmlElement)xmlDoc.SelectSingleNode("//Servers");
                        PrmApplication.RuntimeContext.IsSiteToSite = xmlServers.GetAttributeValue<bool>("SiteToSite", false);

                        XmlElement xmlMasterServer = (XmlElement)xmlDoc.SelectSingleNode("//Servers/MasterServer");
                        PrmApplication.RuntimeContext.SiteMasterServer = new PRMServerContext(
                            xmlMasterServer.GetAttributeValue<string>("appServerName"),
                            xmlMasterServer.GetAttributeValue<int>("Port", 0),
                            xmlMasterServer.GetAttributeValue<string>("dbServerName"),
                            xmlMasterServer.GetAttributeValue<string>("serverDBName"),
                            false);
                    }

                    PrmApplication.RuntimeContext.SetUser(personUid, user != null && user.IsProviderUser, user.ClinicCenterUid, signatureUid, primaryPracticeUid, user.Login, user.UserIsCacheUser);
                    PrmApplication.RuntimeContext.IsReplicationDatabase = replDB;
                    // Stored in the static property so CheckUserMFA can send it.
                    UserPrmUid = personUid;

                    try
                    {
                        using (var sessionContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                        {
                            UserSessionFactory userSessionFactory = new UserSessionFactory(sessionContext);
                            // Reuses the user's existing session row when there is one, so each
                            // user keeps a single row that every login overwrites.
                            UserSession userSession = userSessionFactory.FindFirst("UserUid={0}", personUid);
                            if (userSession == null)
                            {
                                userSession = userSessionFactory.CreateObject();
                                userSession.UserUid = personUid;
                            }
                            userSession.ComputerName = System.Environment.MachineName;
                            userSession.SessionStartDate = DateTime.Now;

                            // SessionInfo is a small XML document whose Root holds Login (OS
                            // account as user@domain), User, OS, NET, Appserver (server:port) and
                            // Version elements.
                            XmlDocument xmlSessionDoc = new XmlDocument();
                            XmlElement xmlSessionRoot = xmlSessionDoc.CreateElement("Root");
                            xmlSessionDoc.AppendChild(xmlSessionRoot);

                            XmlElement xmlSessionElement = xmlSessionDoc.CreateElement("Login");
                            xmlSessionRoot.AppendChild(xmlSessionElement);
                            xmlSessionElement.InnerText = System.Environment.UserName + "@" + System.Environment.UserDomainName;

                            xmlSessionElement = xmlSessionDoc.CreateElement("User");
                            xmlSessionRoot.AppendChild(xmlSessionElement);
                            xmlSessionElement.InnerText = user.InternalName;

                            xmlSessionElement = xmlSessionDoc.CreateElement("OS");
                            xmlSessionRoot.AppendChild(xmlSessionElement);
                            xmlSessionElement.InnerText = System.Environment.OSVersion.ToString();

                            xmlSessionElement = xmlSessionDoc.CreateElement("NET");
                            xmlSessionRoot.AppendChild(xmlSessionElement);
                            xmlSessionElement.InnerText = System.Environment.Version.ToString();

                            xmlSessionElement = xmlSessionDoc.CreateElement("Appserver");
                            xmlSessionRoot.AppendChild(xmlSessionElement);
                            xmlSessionElement.InnerText = PrmApplication.RuntimeContext.Server.Server + ":" + PrmApplication.RuntimeContext.Server.Port;

                            xmlSessionElement = xmlSessionDoc.CreateElement("Version");
                            xmlSessionRoot.AppendChild(xmlSessionElement);
                            xmlSessionElement.InnerText = PrmApplication.ClientVersion;

                            userSession.SessionInfo = xmlSessionDoc.OuterXml;
                            sessionContext.SaveChanges();
                        }
                        // Inside the same try block, so a registration failure is logged like a
                        // session failure and does not stop the login.
                        SyncTaskManagerClient.StartSyncTaskWithMethod<bool>(PrmApplication.RuntimeContext.Server, typeof(LicenseVerification), "RegisterAppserver");
                    }
                    catch (Exception dex)
                    {
                        // Errors while recording the session are only logged, and the method still
                        // returns true.
                        Logging.LogException(logger, "ClientPCList", dex);
                    }

                    return true;
                }
            }
            catch (Exception appex)
            {
                // Only a SQL error wrapped as the inner exception is shown to the user; the method
                // then falls through to return false.
                if ((appex.InnerException) is System.Data.SqlClient.SqlException)
                {
                    System.Windows.Forms.MessageBox.Show("Error trying to connect to the database server: " + appex.InnerException.Message);
                }
                else
                {
                    throw;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the server's version data set and compares it with this client. Readable
        /// differences are gathered in versionmessage, and the method returns false when any are
        /// found. It also stores database, SQL Server, release, customer and common database
        /// details on the application and runtime contexts, and shows license and login messages
        /// from the server. timeDifference is filled only by the DLL comparison and stays 0 when
        /// that is not reached.
        /// </summary>
        protected bool CheckVersions(XmlElement selectedDatabaseScheme, out string versionmessage, out int timeDifference)
        {
            versionmessage = "";
            timeDifference = 0;
            try
            {
                // use this cached setting to skip the version check
                if (PrmApplication.RuntimeContext.IsCached && !PrmApplication.RuntimeContext.IsMasterServerConnected(false))
                {
                    return true;
                }

                string rv;
                string b;
                string l;
                string lm;

                // Result tables are: 0 version, build, release, vendor, status and license
                // message; 1 SQL version string; 2 SQL version number; 3 login message; 4 change
                // tracking; 5 customer number; 6 common database name parts. Tables 0 to 3 are
                // read without checking that they exist.
                using (PrmDataSetSerializer datasetSerializer = SyncTaskManagerClient.StartSyncTaskPDSS(PrmApplication.RuntimeContext.Server, typeof(VersionInformation), VersionInformation.VersionInformationAction.CheckDatabaseVersion))
                using (DataSet dataset = datasetSerializer.LoadIntoNewDataSet())
                {
                    DataTable dt = dataset.Tables[0];
                    DataRow dr = dt.Rows[0];

                    rv = dr.GetRowValue("PRMVersion", "none");
                    int seq = dr.GetRowValue("PRMSeq", 0);
                    // Joined as version, dot, sequence: version "7.1" and sequence 12 give
                    // "7.1.12". Missing values become "none" and 0.
                    PrmApplication.ApplicationContext.DBVersion = rv + "." + seq;

                    b = dr.GetRowValue("PRMBuild", "none");
                    string release = dr.GetRowValue("ReleaseName", "none");
                    PrmApplication.ApplicationContext.ReleaseName = release;

                    string vendor = dr.GetRowValue("Vendor", "none");
                    PrmApplication.ApplicationContext.ExtraVersion = "PRM Build: " + b + " - Vendor: " + vendor;

                    int status = dr.GetRowValue("Status", 0);

                    l = dr.GetRowValue("Message", "");

                    dt = dataset.Tables[1];
                    PrmApplication.ApplicationContext.SQLVersion = dt.Rows[0].GetRowValue("SQL Version String", "none");

                    dt = dataset.Tables[2];
                    PrmApplication.ApplicationContext.SQLVersionNumber = dt.Rows[0].GetRowValue("SQL Version Number", "none");

                    dt = dataset.Tables[3];
                    lm = dt.Rows[0].GetRowValue("LoginMessage", "");

                    int useCache = selectedDatabaseScheme.GetAttributeValue<int>("usecache", 0);
                    // When the connection uses the cache (usecache greater than 0), table 4 must
                    // report change tracking. Otherwise the method fails at once and skips the
                    // remaining comparisons and messages.
                    if (((dataset.Tables.Count < 5) || (dataset.Tables[4].Rows.Count == 0)) && (useCache > 0))
                    {
                        versionmessage = "Change Tracking is not enabled on the database";
                        return false;
                    }
                    // The customer number is taken only when table 5 has exactly one row.
                    if ((dataset.Tables.Count >= 6) && (dataset.Tables[5].Rows.Count == 1))
                    {
                        PrmApplication.RuntimeContext.CustomerNumber = (string)dataset.Tables[5].Rows[0][0];
                    }
                    if (dataset.Tables.Count >= 7 && dataset.Tables[6].Rows.Count >= 1)
                    {
                        PrmApplication.ApplicationContext.CommonDatabaseString = 
                            string.Format("{0} - {1}", dataset.Tables[6].Rows[0][0].ToString(), dataset.Tables[6].Rows[0][1].ToString());
                    }

                    PrmApplication.RuntimeContext.SetDatabaseVersion(rv, seq);
                }

                PrmApplication.ApplicationContext.AppserverVersions = VersionInformation.GetServerVersions(PrmApplication.RuntimeContext.Server);

                StringBuilder sb = new StringBuilder("");
                bool rc = true;

                // A substring match: the database version passes if it occurs anywhere in the
                // configured value. For example, an expected value of "7.0;7.1" accepts "7.1" and
                // rejects "7.2".
                int nIndex = expectedDBVersion.IndexOf(rv);
                if (-1 == nIndex)
                {
                    sb.Append("Database schema versions differ between this machine and the Server.\n  Expected Version is " + expectedDBVersion + " and Database Version is " + rv + "\n");
                    rc = false;
                }

                // compare versions between the appserver and version installed on this client
                string appServerVersion = VersionInformation.GetAppserverVersion(PrmApplication.RuntimeContext.Server);
                if (!VersionCheck.CompareVersions(appServerVersion, PrmApplication.ClientVersion, false, false))
                {
                    sb.Append("The Dralano Client version differs between this machine and\nthe Dralano Appserver it is connecting to.\nThe Dralano Client version is " + PrmApplication.ClientVersion + "\nThe Dralano Appserver version is " + appServerVersion + "\n");
                    rc = false;
                }

                // The DLL comparisons run only when the schema and application server versions
                // already match. Each one also writes the clock difference to timeDifference.
                if (rc)
                {
                    string strLocalDLLVersion = null;
                    string strRemoteDLLVersion = null;
                    if (!VersionCheck.CompareVersion("cyviRix.Prm.BusinessObject.dll", PrmApplication.RuntimeContext.Server, ref strLocalDLLVersion, ref strRemoteDLLVersion, ref timeDifference))
                    {
                        sb.Append("BusinessObject DLL versions differ between this machine and the Server.\n  Local Version is " + strLocalDLLVersion + " and Remote Version is " + strRemoteDLLVersion + "\n");
                        rc = false;
                    }
                    if (!VersionCheck.CompareVersion("Framework.dll", PrmApplication.RuntimeContext.Server, ref strLocalDLLVersion, ref strRemoteDLLVersion, ref timeDifference))
                    {
                        sb.Append("Framework DLL versions differ between this machine and the Server.\n  Local Version is " + strLocalDLLVersion + " and Remote Version is " + strRemoteDLLVersion + "\n");
                        rc = false;
                    }
                }

                // License and login messages are shown whether or not the versions matched.
                if (!string.IsNullOrEmpty(l))
                {
                    string m1 = "Licensing Information:\n" + l;
                    System.Windows.Forms.MessageBox.Show(m1, "Product License Check", System.Windows.Forms.MessageBoxButtons.OK);
                    Logging.LogMessage(logger, m1);
                }

                if (!string.IsNullOrEmpty(lm))
                {
                    System.Windows.Forms.MessageBox.Show(lm, "Login Message", System.Windows.Forms.MessageBoxButtons.OK);
                }

                versionmessage = sb.ToString();

                return rc;
            }
            catch (Exception appex)
            {
                logger.Error("VersionInfo Exception", appex);
                // Any failure, including missing tables or rows, reports the master server name
                // and returns false with timeDifference left at 0.
                versionmessage = "Unable to validate the Database Version on the Server: " + PrmApplication.RuntimeContext.MasterServer.Server + "\n" +
                               "Please check your Database Connection Settings, \n" +
                               "and verify the PRM_Common database.\nEXEC VersionInfo on the Dralano database to find the problem.";
                return false;
            }
        }

        /// <summary>
        /// Gets a signature for the user when one is needed. It reads SignaturePadModel from the
        /// user's Settings XML. If a model is set and starts with neither "default" nor "use
        /// tablet", the signature pad add-in captures the signature; otherwise, or if the pad fails
        /// to initialise, the signature dialog is shown. It returns false only when a required
        /// signature is not given.
        /// </summary>
        private bool SolicitSignature(ObjectContext objectContext, ValidateUser validateUser, out Guid signatureUid)
        {
            signatureUid = Guid.Empty;
            FetchSpecification<UserPRM> fetchSpecification = new FetchSpecification<UserPRM>();
            fetchSpecification.Qualifier = Qualifier.Format("PersonUid={0}", validateUser.PersonUid);
            // Settings is a large property and must be requested explicitly to be loaded with the
            // user.
            fetchSpecification.IncludeLargeProperties = new string[] { "Settings" };
            var userPRM = objectContext.GetObject<UserPRM>(fetchSpecification);
            string signaturePadModel = null;

            if ((null != userPRM) && (null != userPRM.Settings) && (userPRM.Settings.Length > 0) )
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(userPRM.Settings);

                XmlNode node = xmlDoc.SelectSingleNode("Settings/Desktop/SignaturePadModel");
                if ( null != node)
                {
                    // Lowercased so the prefix comparisons below ignore letter case.
                    signaturePadModel = node.InnerXml.ToLower();
                }
            }

            // attempt to get the signature from the SIG pad
            // if no signature is attempted from the tablet, solicit the signature by using the overide dialog box
            // if all else fails, use the current signature of the day
            if ((signaturePadModel != null) && (((signaturePadModel.StartsWith("default") == false) && (signaturePadModel.StartsWith("use tablet") == false))))
            {
                ListAddInFactory listAddinFactory = new ListAddInFactory(objectContext);
                ListAddIn listAddInSig = listAddinFactory.FindObject(SystemGuid.AddIn_TopazSignature);
                // The capture control is created from the add-in's assembly-qualified type name
                // and disposed after use.
                using (IAddInSignatureCapture captureCntrl = (IAddInSignatureCapture)TypeResolver.CreateInstance(listAddInSig.AcquirerAssemblyQualifiedName))
                {
                    captureCntrl.Init(null, this.ParentForm);

                    if (captureCntrl.InitializePad(signaturePadModel, "A signature is required to continue."))
                    {
                        DialogResult dr = captureCntrl.SignatureAccepted();

                        // ok was pressed
                        if (dr == DialogResult.OK)
                        {
                            Bitmap signature = captureCntrl.GetSignature();
                            ProviderSignatureFactory providerSignatureFactory = new ProviderSignatureFactory(objectContext);
                            ProviderSignature providerSignature = providerSignatureFactory.CreateObject();
                            providerSignature.ProviderUid = validateUser.PersonUid;
                            providerSignature.IsPermanentSignature = captureCntrl.IsPermanentSignature;
                            MemoryStream sig = new MemoryStream();
                            // The pad image is stored as GIF bytes in a new ProviderSignature that
                            // is saved at once, and its uid becomes the result.
                            signature.Save(sig, System.Drawing.Imaging.ImageFormat.Gif);
                            providerSignature.Signature = sig.ToArray();
                            providerSignature.IsImage = true;
                            objectContext.SaveChanges();
                            signatureUid = providerSignature.ProviderSignatureUid;
                        }
                        else
                        {
                            // Same rule as in CaptureSignatureDialog: a signature is required when
                            // the type is AskEveryTime or there is none for today. Otherwise
                            // today's signature is reused.
                            if (validateUser.SignatureTypeID == ProviderBase.SignatureTypeIds.AskEveryTime || validateUser.TodayProviderSignatureUid == Guid.Empty)
                            {
                                MessageBox.Show("A signature is required to continue.", "Signature Error");
                                return false;
                            }
                            else
                            {
                                signatureUid = validateUser.TodayProviderSignatureUid;
                            }
                        }
                    }
                    else
                    {
                        if (!CaptureSignatureDialog(objectContext, validateUser, ref signatureUid)) return false;
                    }
                }
            }
            else
            {
                if (!CaptureSignatureDialog(objectContext, validateUser, ref signatureUid)) return false;
            }

            return true;
        }


        /// <summary>
        /// Shows the signature dialog and marks the signature as required under the same rule
        /// SolicitSignature uses. Cancelling a required signature returns false, and cancelling an
        /// optional one reuses today's signature. Accepting saves the new signature for the person
        /// and returns its uid through signatureUid. Changes are saved in objectContext before true
        /// is returned.
        /// </summary>
        private bool CaptureSignatureDialog(ObjectContext objectContext, ValidateUser validateUser, ref Guid signatureUid)
        {
            using (CaptureSignature captureSignature = new CaptureSignature(true))
            {
                // mandatory for provider ask if today is blank signature type
                captureSignature.SignatureRequired = validateUser.SignatureTypeID == ProviderBase.SignatureTypeIds.AskEveryTime || validateUser.TodayProviderSignatureUid == Guid.Empty;
                DialogResult dr = captureSignature.ShowDialog();

                // cancel was pressed
                if (dr == DialogResult.Cancel)
                {
                    if (validateUser.SignatureTypeID == ProviderBase.SignatureTypeIds.AskEveryTime || validateUser.TodayProviderSignatureUid == Guid.Empty)
                    {
                        MessageBox.Show("A signature is required to continue.", "Signature Error");
                        return false;
                    }
                    else
                    {
                        signatureUid = validateUser.TodayProviderSignatureUid;
                    }
                }
                else
                {
                    signatureUid = captureSignature.Save(objectContext, validateUser.PersonUid);
                }

                objectContext.SaveChanges();
            }

            return true;
        }

        /// <summary>
        /// Asks the server to validate the database license and returns true when the result text
        /// is empty. Otherwise it shows the text in a browser dialog, with a Fix License link
        /// unless the server marked the problem as not fixable. The link handler registers or
        /// revalidates and sets the state to Fixed, which makes the loop validate again. Closing
        /// the dialog any other way leaves the state unfixed and returns false, replication
        /// databases only get a warning and pass, and exceptions are displayed and return false.
        /// </summary>
        private bool FixLicense()
        {
            try
            {
                // Reset so the handler again skips the first hyperlink event of this run.
                skippedFirstTime = false;
                do
                {
                    // Cleared on each pass, so only the handler can set Fixed and repeat the loop.
                    fixedLicense = FixLicenseState.None;

                    string text = SyncTaskManagerClient.StartSyncTaskWithMethod<string>(PrmApplication.RuntimeContext.Server, typeof(LicenseVerification), "ValidateDatabase", false);
                    if (string.IsNullOrEmpty(text))
                    {
                        return true;
                    }
                    else if (text.StartsWith("<nolicense />"))
                    {
                        fixedLicense = FixLicenseState.NoLicense;
                        // Strips the 13-character "<nolicense />" marker, leaving the message
                        // text. This state later makes the handler register the database first.
                        text = text.Substring(13);
                    }
                    else if (text.StartsWith("<RCTest />"))
                    {
                        fixedLicense = FixLicenseState.NoFixLicense;
                        // Strips the 10-character "<RCTest />" marker. This state suppresses the
                        // Fix License link.
                        text = text.Substring(10);
                    }
                    else if (PrmApplication.RuntimeContext.IsReplicationDatabase)
                    {
                        System.Windows.Forms.MessageBox.Show("The replication database has a license problem, please contact your adminsitrator but you can still log in and work." + Environment.NewLine + text);
                        fixedLicense = FixLicenseState.Fixed;
                        return true;
                    }

                    using (PrmFormBrowserClose form = new PrmFormBrowserClose())
                    {
                        string htmlTemplate = string.Format("<html><head></head><body>{0}</body></html>", text);
                        if (FixLicenseState.NoFixLicense != fixedLicense)
                        {
                            htmlTemplate += string.Format("<br><br><a href='about:blank'>Fix License</a>", PortMapper.AllocatePort(form.Browser));
                        }
                        form.Browser.LoadHtml(htmlTemplate, true);
                        // Subscribed before ShowDialog so that clicks made while the modal dialog
                        // is open reach the handler.
                        form.HyperlinkClick += f_HyperlinkClick;
                        form.ShowDialog();
                    }
                }
                while (fixedLicense == FixLicenseState.Fixed);
                return false;
            }
            catch (Exception ex)
            {
                ExceptionUI.DisplayException(ex);
                return false;
            }
        }

        /// <summary>
        /// Handles link clicks in the license dialog. Apart from the first event after FixLicense
        /// starts, it registers the database when no license exists and revalidates with the flag
        /// set to true. It then marks the state Fixed and asks the dialog to close, so FixLicense
        /// validates again. A failed registration shows a message and leaves the dialog open
        /// without changing the state.
        /// </summary>
        private void f_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            try
            {
                if (!skippedFirstTime)
                {
                    skippedFirstTime = true;
                    return;
                }

                if (fixedLicense == FixLicenseState.NoLicense)
                {
                    // then create it, then try again
                    bool r = SyncTaskManagerClient.StartSyncTaskWithMethod<bool>(PrmApplication.RuntimeContext.Server, typeof(LicenseVerification), "RegisterDatabase");
                    if (!r)
                    {
                        MessageBox.Show("The registration of this database has failed.  Please try using Installation Manager to register it.");
                        return;
                    }
                }

                // The returned text is not checked here; the next pass in FixLicense decides
                // whether the license is now valid.
                string text = SyncTaskManagerClient.StartSyncTaskWithMethod<string>(PrmApplication.RuntimeContext.Server, typeof(LicenseVerification), "ValidateDatabase", true);
                fixedLicense = FixLicenseState.Fixed;

                e.CloseDialog = true;
            }
            catch (Exception ex)
            {
                // An exception leaves fixedLicense unchanged, so FixLicense returns false once the
                // dialog is closed.
                ExceptionUI.DisplayException(ex);
            }
        }

#pragma warning restore
    }
}
