using System;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using Xunit;

namespace Prm.Client.Tests.UI
{
    /// <summary>The debug main window as a Debug build starts it, with the classic desktops it opens.</summary>
    [Collection("WinForms")]
    public class DebugWindowTests
    {
        private static Form StartDebugWindow()
        {
            PrmApplication.ApplicationContext.SetMainForm(null);
            Form debug = PrmForm.ReturnStartThreadedForm("Prm.Client.FormMainDebug", null);
            // The first desktop is opened in the window's OnLoad, after its Load event.
            Ui.WaitUntil(() => PrmApplication.ApplicationContext.MainForm != null);
            Ui.On(debug, () => { });
            return debug;
        }

        /// <summary>Closes the desktops and the debug window one by one, each to the end (Mono's UI threads do not bear closing at once).</summary>
        internal static void CloseAll(Form debug)
        {
            foreach (FormDesktop desktop in Application.OpenForms.OfType<FormDesktop>().ToList())
            {
                Ui.CloseThreaded(desktop);
            }
            Ui.CloseThreaded(debug);
            // Fonts the closed windows left to the finalizer are freed now, while no UI thread draws
            // text (libgdiplus can corrupt its heap when the two happen at once: README, known limits).
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void DebugWindowOpensTheClassicDesktopAsMainForm()
        {
            Form debug = StartDebugWindow();
            try
            {
                var desktop = PrmApplication.ApplicationContext.MainForm as FormDesktop;
                Assert.NotNull(desktop);
                Assert.Equal("Desktop", Ui.On(desktop, () => desktop.Text));
                Assert.True(Ui.On(desktop, () => desktop.Visible));
            }
            finally
            {
                CloseAll(debug);
            }
        }

        [Fact]
        public void SecondDesktopIsTitledDesktop0()
        {
            Form debug = StartDebugWindow();
            try
            {
                Form main = PrmApplication.ApplicationContext.MainForm;
                Ui.On(debug, () => ((Button)debug.Controls["buttonDesktop"]).PerformClick());
                FormDesktop second = Application.OpenForms.OfType<FormDesktop>().Single(f => f != main);
                // The title is set on the desktop's own thread (FormSwitchName).
                Ui.WaitUntil(() => Ui.On(second, () => second.Text) == "Desktop 0");
                Assert.Same(main, PrmApplication.ApplicationContext.MainForm);
            }
            finally
            {
                CloseAll(debug);
            }
        }

        [Fact]
        public void ClosingTheFirstDesktopClosesTheDebugWindow()
        {
            Form debug = StartDebugWindow();
            try
            {
                Form main = PrmApplication.ApplicationContext.MainForm;
                Ui.On(debug, () => ((Button)debug.Controls["buttonDesktop"]).PerformClick());
                Ui.Close(main);
                Ui.WaitUntil(() => debug.IsDisposed);
            }
            finally
            {
                CloseAll(debug);
            }
        }
    }
}
