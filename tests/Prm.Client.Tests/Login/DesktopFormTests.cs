/*
 * Checks that a DesktopForm built for a base address holds exactly one PrmChromeBrowser, opened on
 * that address's login.html with the client version as the build value, and that the form sets its
 * window title.
 */
using System.Linq;
using System.Windows.Forms;
using ChromeBrowser;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Desktop;
using Xunit;

namespace Prm.Client.Tests.Login
{
    [Collection("WinForms")]
    public class DesktopFormTests
    {
        [Fact]
        public void WindowOpensOnTheLoginPage()
        {
            using (var form = new DesktopForm("http://127.0.0.1:9180"))
            {
                PrmChromeBrowser browser = form.Controls.OfType<PrmChromeBrowser>().Single();
                // The expected URL is the base address, then "/login.html?build=", then
                // PrmApplication.ClientVersion.
                Assert.Equal("http://127.0.0.1:9180/login.html?build=" + PrmApplication.ClientVersion, browser.Url);
                Assert.Equal("VALVIVEX DRALANO", form.Text);
            }
        }
    }
}
