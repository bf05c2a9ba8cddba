using System;
using System.Windows.Forms;
using ChromeBrowser;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses;

namespace cyviRix.Prm.Client.UI.Mobile.MobileBrowser
{
    /// <summary>A browser that shows one page of the mobile service once started for a user.</summary>
    public class ControlMobileBrowser : UserControl
    {
        private readonly MobileRoute route;

        public ControlMobileBrowser(MobileRoute route)
        {
            this.route = route;
        }

        /// <summary>The form the pages open their forms on.</summary>
        public new PrmForm ParentForm { get; set; }

        public PrmChromeBrowser Browser { get; private set; }

        /// <summary>The page's address: the mobile service, the route and the user.</summary>
        public string Url
        {
            get { return (PrmApplication.RuntimeContext?.MobileUrl ?? "") + route.Route + "?user=" + UserUid; }
        }

        public Guid UserUid { get; private set; }

        public void Start(Guid userUid)
        {
            UserUid = userUid;
            Browser?.Dispose();
            Browser = new PrmChromeBrowser(new PrmChromeBrowser.AdditionalParameters { InitialUrl = Url }) { Dock = DockStyle.Fill };
            Controls.Add(Browser);
        }

        /// <summary>
        /// Opens a window of <paramref name="formType"/> titled <paramref name="title"/> on a thread
        /// of its own, showing the page <paramref name="args"/>[0] names (a route, or the options of
        /// the patient information page) for the user args[1] (default: the current user). Every
        /// engine shows the page in the embedded browser.
        /// </summary>
        public static Form Start(Form owner, EmbeddedBrowserEngine engine, string title, object[] args, Type formType)
        {
            MobileRoute route = args[0] as MobileRoute ?? new PatientInformation.MobilePatientInformation((PatientInformation.OptionsDto)args[0]);
            Guid userUid = args.Length > 1 ? (Guid)args[1] : PrmApplication.RuntimeContext.CurrentUserGuid;
            Form form = PrmForm.ReturnStartThreadedForm(formType, null);
            form.Invoke(new MethodInvoker(() =>
            {
                form.Text = title;
                var browser = new ControlMobileBrowser(route) { Name = "controlMobileBrowser", Dock = DockStyle.Fill, ParentForm = form as PrmForm };
                form.Controls.Add(browser);
                browser.BringToFront();
                browser.Start(userUid);
            }));
            return form;
        }
    }
}
