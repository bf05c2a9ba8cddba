using System;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;

namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses.AttachmentApproval
{
    /// <summary>The attachment-approval view of the patient dashboard (a page of the mobile service) on a message of a message centre.</summary>
    public class MobileAttachmentApproval : MobileRoute
    {
        private readonly Guid messageFilterUid;
        private readonly Guid messageUid;

        public MobileAttachmentApproval(Guid messageFilterUid, Guid messageUid)
        {
            this.messageFilterUid = messageFilterUid;
            this.messageUid = messageUid;
        }

        public override string Route
        {
            get { return "attachmentapproval/" + messageFilterUid + "/" + messageUid; }
        }

        /// <summary>Opens the view for the user in a window of its own.</summary>
        public static void LaunchView(PrmDOForm parentForm, Guid userUid, Guid messageFilterUid, Guid messageUid)
        {
            ControlMobileBrowser.Start(parentForm, EmbeddedBrowserEngine.Chrome, "Attachment Approval", new object[] { new MobileAttachmentApproval(messageFilterUid, messageUid), userUid }, typeof(FormClose));
        }
    }
}
