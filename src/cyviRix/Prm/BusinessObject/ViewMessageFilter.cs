using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The message list view: one row per message with what the message lists show.
    /// </summary>
    [EntityTable("ViewMessageFilter", PrimaryKey = "MessageUid")]
    public class ViewMessageFilter : EntityObject
    {
        /// <summary>
        /// The message.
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
        }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public string Patient
        {
            get { return GetColumnValue<string>("Patient"); }
        }

        /// <summary>
        /// The message's header line.
        /// </summary>
        public string Header
        {
            get { return GetColumnValue<string>("Header"); }
        }
    }
}
