using System;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.Client.Web.External.Desktop;
using cyviRix.Prm.WebBrowser;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// The schedule's waiting-list slider: the entries of one waiting list, listed by its page
    /// (the WaitingList and WaitingListSlider script handlers), shown again when a list changes.
    /// </summary>
    public class ControlSliderWaitingList : UserControl
    {
        private readonly Timer refreshTimer = new Timer();

        /// <summary>
        /// The slider on the form; <paramref name="pageState"/> is the user's waiting-list setting
        /// (attributes SelectedWaitingList and ShowInactiveItems), <paramref name="refreshInterval"/> in ms.
        /// </summary>
        public ControlSliderWaitingList(PrmFormBrowser parentForm, string pageState, int refreshInterval)
        {
            var state = new XmlDocument();
            state.LoadXml(pageState);
            Data = pageState;
            Guid selected;
            Guid.TryParse(state.DocumentElement.GetAttribute("SelectedWaitingList"), out selected);
            SelectedWaitingList = selected;
            ShowInactiveItems = state.DocumentElement.GetAttribute("ShowInactiveItems") == "true";
            SortOrderings = new[] { new PropertyComparer("CreatedDateTime", SortDirection.Ascending) };

            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            Controls.Add(WebBrowser);
            WebBrowser.AddExternalHandler(new WaitingList(parentForm, WebBrowser));
            WebBrowser.AddExternalHandler(new WaitingListSlider(parentForm, WebBrowser));
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.SubscribeBusinessObjectUpdated(typeof(RelWaitingListWaitingListDetail), WaitingListUpdated);
            refreshTimer.Interval = refreshInterval;
            refreshTimer.Tick += (s, e) => RefreshDisplay(IDesktopControl_RefreshReasons.Timer);
        }

        /// <summary>The browser showing the slider's page.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        /// <summary>The waiting list shown.</summary>
        public Guid SelectedWaitingList { get; set; }

        /// <summary>True when entries done with are listed too.</summary>
        public bool ShowInactiveItems { get; set; }

        /// <summary>The order of the entries.</summary>
        public PropertyComparer[] SortOrderings { get; set; }

        /// <summary>The slider's state as it was given.</summary>
        public string Data { get; private set; }

        /// <summary>When the entries were last shown.</summary>
        public DateTime LastRefresh { get; private set; }

        /// <summary>Shows the entries again (reloads the page) and keeps the timer going.</summary>
        public void RefreshDisplay(IDesktopControl_RefreshReasons reason)
        {
            LastRefresh = DateTime.Now;
            if (WebBrowser.axWebBrowser.Url != null && WebBrowser.axWebBrowser.Url.IsFile)
            {
                WebBrowser.axWebBrowser.Navigate(WebBrowser.axWebBrowser.Url.LocalPath);
            }
            refreshTimer.Start();
        }

        private void WaitingListUpdated(Type businessObject, Guid uid, params object[] parms)
        {
            if (uid == SelectedWaitingList)
            {
                RefreshDisplay(IDesktopControl_RefreshReasons.Update);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Dispose();
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.UnSubscribeBusinessObjectUpdated(typeof(RelWaitingListWaitingListDetail), this);
            }
            base.Dispose(disposing);
        }
    }
}
