using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One assignment of a <see cref="Message"/> to its recipients.
    /// </summary>
    public class MessageRecipientHistory : EntityObject
    {
        /// <summary>
        /// The message assigned.
        /// </summary>
        public Guid MessageUid
        {
            get { return GetColumnValue<Guid>("MessageUid"); }
        }

        /// <summary>
        /// When the message was assigned.
        /// </summary>
        public DateTime AssignmentDate
        {
            get { return GetColumnValue<DateTime>("AssignmentDate"); }
        }

        /// <summary>
        /// The user or person who assigned it; Guid.Empty when unknown.
        /// </summary>
        public Guid MessageRecipientRespondToUid
        {
            get { return GetColumnValue<Guid>("MessageRecipientRespondToUid"); }
        }

        /// <summary>
        /// The recipients as XML: a root element with one child per recipient, its name in the
        /// name attribute.
        /// </summary>
        public string UserList
        {
            get { return GetColumnValue<string>("UserList"); }
        }

        /// <summary>
        /// The message header at the time of the assignment.
        /// </summary>
        public string Header
        {
            get { return GetColumnValue<string>("Header"); }
        }
    }
}
