using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The link of an attachment to a record.
    /// </summary>
    public class RelAttachment : EntityObject
    {
        /// <summary>
        /// The attachment.
        /// </summary>
        public Guid AttachmentUid
        {
            get { return GetColumnValue<Guid>("AttachmentUid"); }
        }
    }
}
