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
        /// Opens a page of the mobile service in a form of its own (a <see cref="PrmFormBrowser"/>,
        /// or <paramref name="formType"/>) titled <paramref name="title"/>: the route is the class
        /// the first route value (an options object) belongs to. Returns the form, shown.
        /// </summary>
        public static Form Start(PrmForm owner, EmbeddedBrowserEngine engine, string title, object[] routeData, Type formType = null)
        {
            var form = (Form)Activator.CreateInstance(formType ?? typeof(PrmFormBrowser));
            form.Text = title;
            var route = (MobileRoute)Activator.CreateInstance(routeData[0].GetType().DeclaringType);
            var browser = new ControlMobileBrowser(route) { Dock = DockStyle.Fill, ParentForm = owner, Tag = form };
            form.Controls.Add(browser);
            browser.BringToFront();
            browser.Start(PrmApplication.RuntimeContext.CurrentUserGuid);
            form.Show(owner);
            return form;
        }
    }
}
