using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A formatting model: a document generated from a root object.
    /// </summary>
    public class ListFormattingTemplate : EntityObject
    {
        /// <summary>
        /// The model's uid.
        /// </summary>
        public Guid FormattingTemplateUid
        {
            get { return GetColumnValue<Guid>("FormattingTemplateUid"); }
        }

        /// <summary>
        /// The model's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// What the document is generated from (Patient, Visit, VisitProcedure, ObservationOrder).
        /// </summary>
        public string RootObjectType
        {
            get { return GetColumnValue<string>("RootObjectType"); }
            set { SetColumnValue("RootObjectType", value); }
        }

        /// <summary>
        /// The kind of attachment made (Guid.Empty: a generated document).
        /// </summary>
        public Guid AttachmentTypeUid
        {
            get { return GetColumnValue<Guid>("AttachmentTypeUid"); }
            set { SetColumnValue("AttachmentTypeUid", value); }
        }
    }
}
