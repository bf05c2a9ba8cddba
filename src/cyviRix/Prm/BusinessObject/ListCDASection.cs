using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A section of a continuity of care document.
    /// </summary>
    public class ListCDASection : EntityObject
    {
        /// <summary>
        /// The section's uid.
        /// </summary>
        public Guid CDASectionUid
        {
            get { return GetColumnValue<Guid>("CDASectionUid"); }
        }

        /// <summary>
        /// The section's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The kind of attachment made (Guid.Empty: the CCD export).
        /// </summary>
        public Guid AttachmentTypeUid
        {
            get { return GetColumnValue<Guid>("AttachmentTypeUid"); }
            set { SetColumnValue("AttachmentTypeUid", value); }
        }
    }
}
