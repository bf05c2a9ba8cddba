using System;
using System.Linq;
using System.Windows.Forms;
using ChromeBrowser;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses;
using cyviRix.Prm.WebBrowser;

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
            get { return (PrmApplication.RuntimeContext?.MobileUrl ?? "") + route.Route + "?user=" + UserUid + RouteQuery; }
        }

        public Guid UserUid { get; private set; }

        public void Start(Guid userUid)
        {
            UserUid = userUid;
            Browser?.Dispose();
            Browser = new PrmChromeBrowser(new PrmChromeBrowser.AdditionalParameters { InitialUrl = Url }) { Dock = DockStyle.Fill };
            Controls.Add(Browser);
        }

        /// <summary>The values the page is opened with (the public properties of an options object), in the query string.</summary>
        public object RouteData { get; set; }

        private string RouteQuery
        {
            get
            {
                if (RouteData == null)
                {
                    return "";
                }
                return string.Concat(RouteData.GetType().GetProperties().Select(p => "&" + p.Name + "=" + Uri.EscapeDataString(Convert.ToString(p.GetValue(RouteData)))));
            }
        }

        /// <summary>
        /// Opens a page in a form of its own (a <see cref="PrmFormBrowser"/>, or
        /// <paramref name="formType"/>) titled <paramref name="title"/>, and returns the form,
        /// shown. The first route value (an options object) names the page: the patient
        /// information panel is a page of the client's own browser (Internet Explorer), whose
        /// script handler it registers; any other is the mobile service's page of the route the
        /// options belong to.
        /// </summary>
        public static Form Start(PrmForm owner, EmbeddedBrowserEngine engine, string title, object[] routeData, Type formType = null)
        {
            var form = (Form)Activator.CreateInstance(formType ?? typeof(PrmFormBrowser));
            form.Text = title;
            form.Size = new System.Drawing.Size(640, 720);
            var patientInformation = routeData[0] as PatientInformation.OptionsDto;
            if (patientInformation != null)
            {
                PrmWebBrowser browser = (form as PrmFormBrowser)?.WebBrowser;
                if (browser == null)
                {
                    browser = new PrmWebBrowser { Dock = DockStyle.Fill };
                    form.Controls.Add(browser);
                    browser.BringToFront();
                }
                browser.Tag = form;
                browser.AddExternalHandler(new cyviRix.Prm.Client.Web.External.PatientInformation(null, browser));
                form.Show(owner);
                // The panel's page (markup and script) is not part of this fragment: an empty page
                // stands for it; its script asks the handler for the panel with the values its
                // address carries (those given: an empty uid is none).
                browser.axWebBrowser.Navigate(new Uri(WebFileReader.GetFilePath(@"..\Person\PatientInformation.htm")).AbsoluteUri + "?" + string.Join("&",
                    typeof(PatientInformation.OptionsDto).GetProperties().Where(p => (Guid)p.GetValue(patientInformation) != Guid.Empty).Select(p => p.Name + "=" + p.GetValue(patientInformation))));
                return form;
            }
            var route = (MobileRoute)Activator.CreateInstance(routeData[0].GetType().DeclaringType);
            var mobile = new ControlMobileBrowser(route) { Dock = DockStyle.Fill, ParentForm = owner, Tag = form, RouteData = routeData[0] };
            form.Controls.Add(mobile);
            mobile.BringToFront();
            mobile.Start(PrmApplication.RuntimeContext.CurrentUserGuid);
            form.Show(owner);
            return form;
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
