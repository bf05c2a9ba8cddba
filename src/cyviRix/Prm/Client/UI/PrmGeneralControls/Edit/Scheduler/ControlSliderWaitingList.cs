using System;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.Client.Web.External.Desktop;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// The schedule's waiting-list slider: the entries of one waiting list, listed by its page
    /// (the WaitingList and WaitingListSlider script handlers), shown again when a list changes.
    /// </summary>
    public class ControlSliderWaitingList : ControlSchedulerSlider
    {
        /// <summary>
        /// The slider on the form; <paramref name="pageState"/> is the user's waiting-list setting
        /// (attributes SelectedWaitingList and ShowInactiveItems), <paramref name="refreshInterval"/> in ms.
        /// </summary>
        public ControlSliderWaitingList(PrmFormBrowser parentForm, string pageState, int refreshInterval)
            : base(pageState, refreshInterval, typeof(RelWaitingListWaitingListDetail), "CreatedDateTime")
        {
            var state = new XmlDocument();
            state.LoadXml(pageState);
            Guid selected;
            Guid.TryParse(state.DocumentElement.GetAttribute("SelectedWaitingList"), out selected);
            SelectedWaitingList = selected;
            ShowInactiveItems = state.DocumentElement.GetAttribute("ShowInactiveItems") == "true";
            WebBrowser.AddExternalHandler(new WaitingList(parentForm, WebBrowser));
            WebBrowser.AddExternalHandler(new WaitingListSlider(parentForm, WebBrowser));
        }

        /// <summary>The waiting list shown.</summary>
        public Guid SelectedWaitingList { get; set; }

        /// <summary>True when entries done with are listed too.</summary>
        public bool ShowInactiveItems { get; set; }

        /// <summary>Only an update of the waiting list shown changes the entries.</summary>
        protected override bool Shows(Guid uid)
        {
            return uid == SelectedWaitingList;
        }
    }
}
