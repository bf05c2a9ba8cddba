using System;
using System.Linq;
using cyviRix.Framework.Exceptions;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>The desktop's message list: the messages of the user's message centre.</summary>
    public class ControlDesktopMessage : ControlDesktopBrowser
    {
        public ControlDesktopMessage(FormDesktop form)
        {
            Name = "controlDesktopMessage";
            AddHandlers(form, (f, c) => new Web.External.Desktop.Message(f, c));
        }

        /// <summary>The message centre listed; the user's first one (by name) when none is chosen.</summary>
        public Guid SelectedMessageFilterId { get; set; }

        /// <summary>Opens attachment-approval messages in the patient dashboard's approval view.</summary>
        public bool IsPatientDashboardAttachmentApprovalWorkflowEnabled { get; set; }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            MessageFilter filter = SelectedMessageFilterId == Guid.Empty
                ? new MessageFilterFactory(context).Find("UserUid = {0}", CurrentUserUid).GetSortedList("Name", SortDirection.Ascending).FirstOrDefault()
                : new MessageFilterFactory(context).FindObject(SelectedMessageFilterId);
            if (filter == null)
            {
                return null;
            }
            SelectedMessageFilterId = filter.MessageFilterUid;
            return FindMessages(context, filter);
        }

        /// <summary>The messages of a message centre; criteria the data cannot answer give a <see cref="FilterSearchException"/>.</summary>
        internal static IEntityObjectList<ViewMessageFilter> FindMessages(ObjectContext context, MessageFilter filter)
        {
            try
            {
                return new ViewMessageFilterFactory(context).Find(filter.Criteria, CurrentUserUid);
            }
            catch (NeoException ex)
            {
                throw new FilterSearchException(filter.Name + ": " + ex.Message, ex);
            }
        }
    }
}
