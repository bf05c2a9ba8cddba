using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The notes a user keeps on the desktop: incomplete notes, notes for approval, or both.
    /// </summary>
    public class ListNoteFilter : EntityObject
    {
        /// <summary>
        /// The user the filter belongs to.
        /// </summary>
        public Guid UserUid
        {
            get { return GetColumnValue<Guid>("UserUid"); }
        }

        /// <summary>
        /// Lists the user's incomplete notes.
        /// </summary>
        public bool ShowIncomplete
        {
            get { return GetColumnValue<bool>("ShowIncomplete"); }
        }

        /// <summary>
        /// Lists the notes forwarded to the user for approval.
        /// </summary>
        public bool ShowApproval
        {
            get { return GetColumnValue<bool>("ShowApproval"); }
        }

        /// <summary>
        /// Which approval notes count: true the unapproved, false the approved (DB null: both).
        /// </summary>
        public bool ApprovalStatus
        {
            get { return GetColumnValue<bool>("ApprovalStatus"); }
        }
    }
}
