using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A formatting model or CDA section as the document find lists it.
    /// </summary>
    [EntityTable("FindFormattingModelCDA", PrimaryKey = "PKUid")]
    public class ViewFindFormattingModelCDA : EntityObject
    {
        /// <summary>
        /// The model's or section's uid.
        /// </summary>
        public Guid PKUid
        {
            get { return GetColumnValue<Guid>("PKUid"); }
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// True for a CDA section.
        /// </summary>
        public bool IsCDASection
        {
            get { return GetColumnValue<bool>("IsCDASection"); }
        }

        /// <summary>
        /// What a model's document is generated from.
        /// </summary>
        public string RootObjectType
        {
            get { return GetColumnValue<string>("RootObjectType"); }
        }

        /// <summary>
        /// The kind of attachment made.
        /// </summary>
        public Guid AttachmentTypeUid
        {
            get { return GetColumnValue<Guid>("AttachmentTypeUid"); }
        }
    }
}
