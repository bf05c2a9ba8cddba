/*
 * Drives a session past login. A user is added to StandInServer and connected, and the runtime
 * context, mobile setup and dependency service are set. A DesktopWindow then loads the home page.
 * The test checks the home browser's URL, the title, the patient forms service and the current
 * user. It then disposes the window and expects the runtime context cleared and one security audit
 * row for the logout.
 */
using System;
using System.Data;
using System.Linq;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.UI.PrmGeneralForms;
using Xunit;

namespace Prm.Client.Tests.Login
{
    /// <summary>Behind the licence check: the home page after a login, and the logout when the window closes.</summary>
    [Collection("WinForms")]
    public class HomepageTests
    {
        [Fact]
        public void HomepageLoadsAfterLoginAndClosingLogsOut()
        {
            ProgramConfiguration.Restore();
            Guid person = StandInServer.AddUser("homeuser", "pw");
            StandInServer.Connect("homeuser", "pw");
            PrmApplication.RuntimeContext.SetUser(person, true, Guid.Empty, Guid.Empty, Guid.Empty, "homeuser", false);
            MobileSetup.Setup(null, person, false);
            PrmApplication.ApplicationContext.DependencyService = new PrmClientDependencyService();
            // Read before the window exists, because disposing it later leaves RuntimeContext
            // null.
            string mobileUrl = PrmApplication.RuntimeContext.MobileUrl;

            var window = new DesktopWindow("http://127.0.0.1:9180");
            window.Form.DesktopTitle = "Clinic - homeuser user";
            window.Form.UserPrmUid = person;
            window.Form.LoadHomepage();
            // The home browser need not exist right after LoadHomepage, so this polls until a
            // ControlMobileBrowser has a Browser. The label names what was awaited.
            window.WaitFor(() => window.Form.Controls.OfType<ControlMobileBrowser>().Any(c => c.Browser != null), "the home page");

            ControlMobileBrowser home = window.Form.Controls.OfType<ControlMobileBrowser>().Single();
            Assert.Equal(mobileUrl + "homepage?user=" + person, home.Browser.Url);
            Assert.Equal("Clinic - homeuser user", window.Form.Text);
            Assert.NotNull(PrmApplication.ApplicationContext.PatientFormsService);
            Assert.Equal("homeuser user", PrmApplication.ApplicationContext.CurrentUser.Name);

            window.Dispose();
            Assert.True(window.Closed);
            Assert.Null(PrmApplication.RuntimeContext);
            // Locks the shared DataSet so the Audit table is not read while another thread changes
            // it.
            lock (StandInServer.Data)
            {
                // Assert.Single fails on no logout row and also on a duplicate.
                Assert.Single(StandInServer.Data.Tables["Audit"].Select("Text = 'User homeuser logged out' AND Category = 'security'"));
            }
        }
    }
}
