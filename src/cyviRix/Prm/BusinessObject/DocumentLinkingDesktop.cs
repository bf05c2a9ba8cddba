using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A document-linking folder with the counts of its documents, as the desktop shows them.
    /// </summary>
    [EntityTable("DocumentLinkingDesktop", PrimaryKey = "DocumentLinkingFolderTypeUid")]
    public class DocumentLinkingDesktop : EntityObject
    {
        /// <summary>
        /// The folder type.
        /// </summary>
        public Guid DocumentLinkingFolderTypeUid
        {
            get { return GetColumnValue<Guid>("DocumentLinkingFolderTypeUid"); }
        }

        /// <summary>
        /// The folder's name.
        /// </summary>
        public string FolderName
        {
            get { return GetColumnValue<string>("FolderName"); }
        }

        /// <summary>
        /// Documents not yet linked to a patient.
        /// </summary>
        public int UnlinkedCount
        {
            get { return GetColumnValue<int>("UnlinkedCount"); }
        }

        /// <summary>
        /// Documents waiting to be processed.
        /// </summary>
        public int ProcessCount
        {
            get { return GetColumnValue<int>("ProcessCount"); }
        }
    }
}
