using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Prm.Client;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using Xunit;

namespace Prm.Client.Tests.UI
{
    [Collection("WinForms")]
    public class AboutBoxTests
    {
        /// <summary>
        /// Reads a private instance field of the about box by name, so a renamed field makes the
        /// test fail here instead of returning a control.
        /// </summary>
        private static T Field<T>(PrmAboutBox about, string name)
        {
            return (T)typeof(PrmAboutBox).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(about);
        }

        /// <summary>Selects the page (which refreshes it) and returns the status text afterwards.</summary>
        private static string Show(PrmAboutBox about, string page)
        {
            PrmTabControl tabs = Field<PrmTabControl>(about, "prmTabControl");
            Ui.On(about, () => tabs.SelectedTab = tabs.TabPages[page]);
            // Every page check expects this status text to be empty.
            return Ui.On(about, () => Ui.Find<StatusStrip>(about).Items["statusLabelText"].Text);
        }

        [Fact]
        public void EveryPageIsFilledFromTheProgramAndTheServer()
        {
            AppServer.LogIn();
            PrmAboutBox.ShowPrmAboutBox(null);
            // The about box runs on a UI thread of its own, so the test polls the open forms, for
            // up to 10 seconds, until it appears.
            Ui.WaitUntil(() => Application.OpenForms.OfType<PrmAboutBox>().Any());
            PrmAboutBox about = Application.OpenForms.OfType<PrmAboutBox>().Single();
            try
            {
                Assert.Equal("Dralano  - About - " + PrmApplication.ClientVersion, Ui.On(about, () => about.Text));
                Assert.Equal(PrmApplication._Copyright, Ui.On(about, () => Field<Label>(about, "labelCopyright").Text));
                // The refresh timer must be running with an interval of 30000 ms, that is 30
                // seconds.
                Assert.True(Ui.On(about, () => Field<Timer>(about, "timerRefresh").Enabled && Field<Timer>(about, "timerRefresh").Interval == 30000));
                Assert.True(Ui.On(about, () => Field<Button>(about, "Logbutton").Visible && Field<Button>(about, "buttonViewAppFolder").Visible));

                Assert.Equal("", Show(about, "tabPageVersions"));
                string versions = Ui.On(about, () => Field<TextBox>(about, "prmTextBoxVersion").Text);
                Assert.Contains("Connected to application server 127.0.0.1:" + AppServer.Port, versions);
                Assert.Contains("Version 12.4, sequence 1, build 1 (Tests)", versions);
                Assert.Contains("Prm.Client.Stubs", versions);

                Assert.Equal("", Show(about, "tabPageStatistics"));
                string statistics = Ui.On(about, () => Field<TextBox>(about, "prmTextBoxStatistics").Text);
                Assert.Matches("PrmAppServer response time: \\d+ ms", statistics);
                Assert.Contains("Server uptime:", statistics);
                Assert.Contains("Database TestDatabase (in memory)", statistics);

                Assert.Equal("", Show(about, "tabPageResources"));
                Assert.Equal("Memory", Ui.On(about, () => Field<TreeView>(about, "prmTreeViewResources").Nodes[0].Text));
                Assert.Equal("", Show(about, "tabPageResourcesGraph"));
                Assert.Equal(3, Ui.On(about, () => Field<PrmChartControl>(about, "chartResource").GraphPane.CurveList.Count));

                Assert.Equal("", Show(about, "tabPageJobs"));
                Assert.Equal("cyviRix.PRMAppServer.RunningJobs", Ui.On(about, () => Field<PrmSpread>(about, "spreadJobs").ActiveSheet.Cells[0, 2].Text));
                Assert.Equal("", Show(about, "tabPageClientTasks"));
                Assert.Equal("Task", Ui.On(about, () => Field<PrmSpread>(about, "spreadClientTasks").ActiveSheet.Columns[1].Label));
                Assert.Equal("", Show(about, "tabPageServerTasks"));
                Assert.Equal("GetRunningTasks", Ui.On(about, () => Field<PrmSpread>(about, "spreadServerTasks").ActiveSheet.Cells[0, 1].Text));
                Assert.Equal("", Show(about, "tabPageApplicationServer"));
                Assert.True(Ui.On(about, () => Field<PrmSpread>(about, "spreadThreads").ActiveSheet.RowCount) > 0);
                Assert.Contains("Machine", Ui.On(about, () => Enumerable.Range(0, Field<PrmSpread>(about, "spreadPropertyValue").ActiveSheet.RowCount)
                    .Select(r => Field<PrmSpread>(about, "spreadPropertyValue").ActiveSheet.Cells[r, 0].Text).ToList()));

                Assert.Equal("", Show(about, "pageUserSettings"));
                string settings = Ui.On(about, () => Field<PrmWebBrowserNet>(about, "webUserSettings").DocumentText);
                // This value comes from the Settings XML that the demo account's user row was
                // seeded with.
                Assert.Contains("Property name=\"Preload browser amount\" value=\"2\"", settings);
                Assert.Contains("Permission name=\"logon\" allow=\"True\"", settings);
            }
            finally
            {
                // Closing in finally keeps a failed assertion from leaving the window open for
                // later tests in the WinForms collection.
                Ui.Close(about);
            }
            // Waiting for disposal lets the close finish on the form's own thread before the saved
            // tab setting is read.
            Ui.WaitUntil(() => about.IsDisposed);
            // The selected page is the tab layout kept for the user.
            Assert.Equal("pageUserSettings", PrmApplication.ApplicationContext.CurrentUser.GetSetting("PrmAboutBox", "tabPages"));
        }
    }
}
