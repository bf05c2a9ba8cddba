using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A message (call, task, referral, ...) between users, possibly a reply to another message.
    /// </summary>
    public class Message : EntityObject
    {
        /// <summary>
        /// The message's type.
        /// </summary>
        public Guid MessageTypeUid
        {
            get { return GetColumnValue<Guid>("MessageTypeUid"); }
            set { SetColumnValue("MessageTypeUid", value); }
        }

        /// <summary>
        /// The type named by <see cref="MessageTypeUid"/>, whose implementation renders the
        /// message.
        /// </summary>
        public ListMessageType MessageType
        {
            get { return GetRelatedObject<ListMessageType>("MessageTypeUid"); }
        }

        /// <summary>
        /// The message this one answers; DB null for the first message of a thread.
        /// </summary>
        public Guid ParentMessageUid
        {
            get { return GetColumnValue<Guid>("ParentMessageUid"); }
        }

        /// <summary>
        /// The message named by <see cref="ParentMessageUid"/>, or null.
        /// </summary>
        public Message ParentMessage
        {
            get { return GetRelatedObject<Message>("ParentMessageUid"); }
        }

        /// <summary>
        /// The notes written on this message.
        /// </summary>
        public IEntityObjectList<MessageNote> MessageNoteMessage
        {
            get { return GetRelatedObjects<MessageNote>("MessageUid"); }
        }

        /// <summary>
        /// The patient or person the message is about; Guid.Empty when none.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// True once the message has been completed.
        /// </summary>
        public bool IsMessageCompleted
        {
            get { return GetColumnValue<bool>("IsMessageCompleted"); }
        }

        /// <summary>
        /// True when the message has been struck out.
        /// </summary>
        public bool StrikeOut
        {
            get { return GetColumnValue<bool>("StrikeOut"); }
        }

        /// <summary>
        /// The message body (RTF or plain text) that the message type's implementation renders.
        /// </summary>
        public string Detail
        {
            get { return GetColumnValue<string>("Detail"); }
        }

        /// <summary>
        /// The message's key.
        /// </summary>
        public Guid MessageUid
        {
            get { return GetColumnValue<Guid>("MessageUid"); }
        }

        /// <summary>
        /// When the message was written.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
            set { SetColumnValue("CreatedDateTime", value); }
        }

        /// <summary>
        /// The message's header line (its subject).
        /// </summary>
        public string Header
        {
            get { return GetColumnValue<string>("Header"); }
        }

        /// <summary>
        /// When the message was completed; DB null while it is open.
        /// </summary>
        public DateTime DateCompleted
        {
            get { return GetColumnValue<DateTime>("DateCompleted"); }
        }

        /// <summary>
        /// <see cref="DateCompleted"/>, or null while the message is open.
        /// </summary>
        public DateTime? DateCompletedNull
        {
            get { return IsDBNullValue("DateCompleted") ? (DateTime?)null : DateCompleted; }
        }

        /// <summary>
        /// The assignments of this message to its recipients.
        /// </summary>
        public IEntityObjectList<MessageRecipientHistory> MessageRecipientHistoryMessage
        {
            get { return GetRelatedObjects<MessageRecipientHistory>("MessageUid"); }
        }
    }
}
