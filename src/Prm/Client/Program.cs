using System;
using System.Configuration;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Login;
using cyviRix.Prm.Client.UI.Desktop;
using Microsoft.Owin.Hosting;

namespace Prm.Client
{
    /// <summary>
    /// Starts the client: the login page's web host on this machine, and the desktop window that
    /// shows the login page.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            PrmApplication.ApplicationContext.DependencyService = new PrmClientDependencyService();
            // Outside programs reach the client over .NET Remoting; their calls wait for a login.
            cyviRix.Prm.Client.PrmClientCommunication.Init();
#if DEBUG
            // A Debug build starts the debug main window, which opens the classic desktop.
            Application.Run(new FormMainDebug());
            return;
#endif
            string root = "http://127.0.0.1:" + ConfigurationManager.AppSettings["LoginHostPort"];
            using (WebApp.Start<Startup>(root + "/"))
            {
                var form = new DesktopForm(root);
                DralanoClientController.newDesktopForm = form;
                PrmApplication.ApplicationContext.SetMainForm(form);
                Application.Run(form);
            }
        }
    }
}
