using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A note forwarded to a provider for approval.
    /// </summary>
    public class VisitCoSign : EntityObject
    {
        /// <summary>
        /// Where an approval stands.
        /// </summary>
        public enum IsApproveds
        {
            /// <summary>
            /// Waiting for the provider to approve it.
            /// </summary>
            PendingApproval = 0,

            /// <summary>
            /// Approved.
            /// </summary>
            Approved = 1,

            /// <summary>
            /// Waiting for the note to be completed first.
            /// </summary>
            PendingCompletion = 2
        }

        /// <summary>
        /// The visit whose note is forwarded.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The person who completed and forwarded the note.
        /// </summary>
        public Guid CompletedUid
        {
            get { return GetColumnValue<Guid>("CompletedUid"); }
        }

        /// <summary>
        /// The person who completed and forwarded the note.
        /// </summary>
        public Person Completed
        {
            get { return GetRelatedObject<Person>("CompletedUid"); }
        }

        /// <summary>
        /// The provider asked to approve.
        /// </summary>
        public Guid CosignUid
        {
            get { return GetColumnValue<Guid>("CosignUid"); }
        }

        /// <summary>
        /// The provider asked to approve.
        /// </summary>
        public Person Cosign
        {
            get { return GetRelatedObject<Person>("CosignUid"); }
        }

        /// <summary>
        /// When the note was forwarded.
        /// </summary>
        public DateTime ForwardDate
        {
            get { return GetColumnValue<DateTime>("ForwardDate"); }
        }

        /// <summary>
        /// Where the approval stands.
        /// </summary>
        public IsApproveds IsApproved
        {
            get { return GetColumnValue<IsApproveds>("IsApproved"); }
        }

        /// <summary>
        /// When the approval was changed last.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return GetColumnValue<DateTime>("LastModifiedDate"); }
        }
    }
}
