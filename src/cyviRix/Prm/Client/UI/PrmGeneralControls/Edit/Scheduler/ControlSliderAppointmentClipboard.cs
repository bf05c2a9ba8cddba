using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.Client.Web.External.Desktop;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// The schedule's clipboard slider: the appointments on the user's clipboard, listed by its
    /// page (the AppointmentClipboard and AppointmentClipboardSlider script handlers), shown again
    /// when the clipboard changes.
    /// </summary>
    public class ControlSliderAppointmentClipboard : ControlSchedulerSlider
    {
        /// <summary>
        /// The slider on the form; <paramref name="pageState"/> is the user's setting it starts
        /// from, <paramref name="refreshInterval"/> in ms.
        /// </summary>
        public ControlSliderAppointmentClipboard(PrmFormBrowser parentForm, string pageState, int refreshInterval)
            : base(pageState, refreshInterval, typeof(ViewFindAppointmentClipboard), "StartDateTime")
        {
            WebBrowser.AddExternalHandler(new AppointmentClipboard(parentForm, WebBrowser));
            WebBrowser.AddExternalHandler(new AppointmentClipboardSlider(parentForm, WebBrowser));
        }
    }
}
