/*
 * Posts login requests to CallLoginService through the shared LoginHostFixture while a
 * DesktopWindow is open. Users are added to StandInServer, and the constructor adds a database
 * entry. The tests cover refused credentials, a right password that ends at the licence dialog,
 * password changes and Cancel. LoginService's multi-factor check is called directly. Login posts
 * run on a pool thread, so a test can find and close a dialog the login opens while the request is
 * still waiting.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApplicationServerStandIn;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Login;
using cyviRix.Prm.Client.UI.PrmGeneralForms;
using Xunit;

namespace Prm.Client.Tests.Login
{
    /// <summary>Logging in through the login page's API, the real controller and LoginService, against the server stand-in.</summary>
    [Collection("WinForms")]
    public class LoginServiceTests : IClassFixture<LoginHostFixture>
    {
        private readonly LoginHostFixture host;
        private readonly string section;

        public LoginServiceTests(LoginHostFixture host)
        {
            this.host = host;
            // xUnit makes a new instance for each test, so every test starts from restored
            // configuration and its own database entry, whose key is kept in section.
            ProgramConfiguration.Restore();
            section = StandInServer.AddDatabaseEntry("Clinic");
        }

        private Task<HttpResponseMessage> Login(string user, string password, string option = "", string extra = "")
        {
            // The arguments are pasted into the XML as they are; extra is raw attribute text such
            // as oldpassword="old" newpassword="new".
            string body = "<root><login database=\"" + section + "\" UseCurrentUser=\"False\" Username=\"" + user + "\" Domain=\"\" Password=\"" + password
                + "\" name=\"Clinic\" loginoption=\"" + option + "\" " + extra + "/></root>";
            // Task.Run keeps the blocking post off the test thread, so the test can still reach a
            // dialog before it reads the answer.
            return Task.Run(() => host.Post("CallLoginService", body));
        }

        private static string Message(HttpResponseMessage response)
        {
            return LoginHostFixture.Xml(response)["Message"].InnerText;
        }

        /// <summary>
        /// Empty credentials, an unknown user and a known user with the wrong password all get the
        /// same refusal, naming the user and an empty domain.
        /// </summary>
        [Theory]
        [InlineData("", "")]
        [InlineData("nobody", "secret")]
        [InlineData("refused", "wrong")]
        public void RefusedCredentialsAnswerTheLoginMessage(string user, string password)
        {
            // Added for every case, so only the third case meets an existing user, and then with a
            // different password.
            StandInServer.AddUser("refused", "right");
            using (new DesktopWindow(host.Root))
            {
                HttpResponseMessage answer = Login(user, password).Result;
                Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
                Assert.Equal("The user '" + user + "' on the domain '' was not authenticated.", Message(answer));
            }
        }

        [Fact]
        public void RightPasswordStopsAtTheLicenceRefusal()
        {
            StandInServer.AddUser("licensed", "right");
            using (var window = new DesktopWindow(host.Root))
            {
                Task<HttpResponseMessage> answer = Login("licensed", "right");
                // The login waits on this dialog, so answer is read only after the dialog is
                // closed.
                var dialog = window.WaitForDialog<PrmFormBrowserClose>();
                // The dialog's controls belong to its UI thread, so reads go through Invoke. The
                // close goes through BeginInvoke, which does not wait for it.
                string text = (string)dialog.Invoke(new Func<string>(() => dialog.Browser.DocumentText));
                bool fixLink = (bool)dialog.Invoke(new Func<bool>(() => dialog.Browser.Controls[0].Controls.OfType<LinkLabel>().Any(l => l.Text == "Fix License")));
                dialog.BeginInvoke(new MethodInvoker(dialog.Close));

                // The dialog shows the NoLicense text without its leading "<nolicense />" marker.
                Assert.Equal(LoginTasks.NoLicense.Substring("<nolicense />".Length), text);
                Assert.True(fixLink);
                Assert.Equal(HttpStatusCode.BadRequest, answer.Result.StatusCode);
                // The database version and the username title were already set when the licence
                // check refused the login.
                Assert.Equal("12.4.1", PrmApplication.ApplicationContext.DBVersion);
                Assert.Equal("licensed user", LoginService.UsernameTitle);
            }
        }

        [Fact]
        public void ChangePasswordAnswersWithTheOutcome()
        {
            StandInServer.AddUser("changer", "old");
            using (new DesktopWindow(host.Root))
            {
                // The first change, from old to new, succeeds.
                HttpResponseMessage changed = Login("changer", "old", "changepassword", "oldpassword=\"old\" newpassword=\"new\"").Result;
                Assert.Equal("The password for user 'changer' was changed. Please login with the new password.", Message(changed));

                // The same request again is refused, since the password is now new. A plain login
                // with old is refused as well.
                HttpResponseMessage refused = Login("changer", "old", "changepassword", "oldpassword=\"old\" newpassword=\"newer\"").Result;
                Assert.StartsWith("The password for user 'changer' was not changed.", Message(refused));
                Assert.Equal(HttpStatusCode.BadRequest, Login("changer", "old").Result.StatusCode);
            }
        }

        [Fact]
        public void CancelClosesTheWindow()
        {
            // Not disposed by the test, because the Cancel post is expected to close the window.
            var window = new DesktopWindow(host.Root);
            HttpResponseMessage answer = host.Post("CallLoginService", "<root>Cancel</root>");
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            Assert.True(window.Closed);
        }

        [Fact]
        public void MultiFactorCheckFollowsTheSignInService()
        {
            Guid plain = StandInServer.AddUser("single", "pw");
            StandInServer.Connect("single", "pw");
            MobileSetup.Setup(null, plain, false);
            var service = new LoginService();
            // For a user without MFA the check passes, and the message is Authenticated.
            Assert.True(service.CheckUserMFA("http://127.0.0.1:9180"));
            Assert.Equal("Authenticated", service.LoginMessage);

            Guid guarded = StandInServer.AddUser("guarded", "pw", requireMfa: true);
            StandInServer.Connect("guarded", "pw");
            MobileSetup.Setup(null, guarded, false);
            // The static UserPrmUid chooses whose page the check points to: the base address,
            // "/mfa.html?user=" and the uid.
            LoginService.UserPrmUid = guarded;
            Assert.True(service.CheckUserMFA("http://127.0.0.1:9180"));
            Assert.Equal("http://127.0.0.1:9180/mfa.html?user=" + guarded, service.LoginMessage);

            // With no mobile token, the check returns false.
            PrmApplication.RuntimeContext.MobileToken = null;
            Assert.False(service.CheckUserMFA("http://127.0.0.1:9180"));
        }
    }
}
