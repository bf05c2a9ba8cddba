using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// The messages of one message centre (a <see cref="MessageFilter"/>): those its criteria
    /// select from <see cref="ViewMessageFilter"/> for the centre's user, newest first.
    /// </summary>
    public class ControlMessageCenterFilter : PrmUserControl
    {
        private readonly Guid messageFilterUid;
        private readonly ListView listMessages;

        public ControlMessageCenterFilter(Guid messageFilterUid)
        {
            this.messageFilterUid = messageFilterUid;
            listMessages = new ListView { Name = "listMessages", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listMessages.Columns.Add("Date", 120);
            listMessages.Columns.Add("Patient", 160);
            listMessages.Columns.Add("Header", 360);
            Controls.Add(listMessages);
        }

        /// <summary>The list of the centre's messages; each item's Tag is the message's uid.</summary>
        public ListView ListMessages
        {
            get { return listMessages; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ObjectContext context = ((PrmDOForm)FindForm()).ObjectContext;
            MessageFilter filter = new MessageFilterFactory(context).FindObject(messageFilterUid);
            foreach (ViewMessageFilter message in new ViewMessageFilterFactory(context).Find(filter.Criteria, filter.UserUid).GetSortedList("CreatedDateTime", SortDirection.Descending))
            {
                ListViewItem item = new ListViewItem(new[] { message.CreatedDateTime.ToString("g"), message.Patient, message.Header });
                item.Tag = message.MessageUid;
                listMessages.Items.Add(item);
            }
        }
    }
}
