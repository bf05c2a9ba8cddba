using System;
using System.Windows.Forms;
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
    /// The schedule's clipboard slider: the appointments on the user's clipboard, listed by its
    /// page (the AppointmentClipboard and AppointmentClipboardSlider script handlers), shown again
    /// when the clipboard changes.
    /// </summary>
    public class ControlSliderAppointmentClipboard : UserControl
    {
        private readonly Timer refreshTimer = new Timer();

        /// <summary>
        /// The slider on the form; <paramref name="pageState"/> is the user's setting it starts
        /// from, <paramref name="refreshInterval"/> in ms.
        /// </summary>
        public ControlSliderAppointmentClipboard(PrmFormBrowser parentForm, string pageState, int refreshInterval)
        {
            Data = pageState;
            SortOrderings = new[] { new PropertyComparer("StartDateTime", SortDirection.Ascending) };
            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            Controls.Add(WebBrowser);
            WebBrowser.AddExternalHandler(new AppointmentClipboard(parentForm, WebBrowser));
            WebBrowser.AddExternalHandler(new AppointmentClipboardSlider(parentForm, WebBrowser));
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.SubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), ClipboardUpdated);
            refreshTimer.Interval = refreshInterval;
            refreshTimer.Tick += (s, e) => RefreshDisplay(IDesktopControl_RefreshReasons.Timer);
        }

        /// <summary>The browser showing the slider's page.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        /// <summary>The order of the appointments.</summary>
        public PropertyComparer[] SortOrderings { get; set; }

        /// <summary>The slider's state as it was given.</summary>
        public string Data { get; private set; }

        /// <summary>When the clipboard was last shown.</summary>
        public DateTime LastRefresh { get; private set; }

        /// <summary>Shows the clipboard again (reloads the page) and keeps the timer going.</summary>
        public void RefreshDisplay(IDesktopControl_RefreshReasons reason)
        {
            LastRefresh = DateTime.Now;
            if (WebBrowser.axWebBrowser.Url != null && WebBrowser.axWebBrowser.Url.IsFile)
            {
                WebBrowser.axWebBrowser.Navigate(WebBrowser.axWebBrowser.Url.LocalPath);
            }
            refreshTimer.Start();
        }

        private void ClipboardUpdated(Type businessObject, Guid uid, params object[] parms)
        {
            RefreshDisplay(IDesktopControl_RefreshReasons.Update);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Dispose();
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.UnSubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), this);
            }
            base.Dispose(disposing);
        }
    }
}
