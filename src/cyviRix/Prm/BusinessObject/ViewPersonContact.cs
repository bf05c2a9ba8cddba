using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person's contact with the contact's name and releases (a view over the contacts).
    /// </summary>
    [EntityTable("ViewPersonContact", PrimaryKey = "PersonContactUid")]
    public class ViewPersonContact : EntityObject
    {
        /// <summary>
        /// The contact's uid.
        /// </summary>
        public Guid PersonContactUid
        {
            get { return GetColumnValue<Guid>("PersonContactUid"); }
        }

        /// <summary>
        /// The person whose contact it is.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The contact's name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }

        /// <summary>
        /// The relationship to the person.
        /// </summary>
        public string Relationship
        {
            get { return GetColumnValue<string>("Relationship"); }
        }

        /// <summary>
        /// The place among the person's contacts.
        /// </summary>
        public int DisplayOrder
        {
            get { return GetColumnValue<int>("DisplayOrder"); }
        }

        /// <summary>
        /// True when the contact may decide on the person's care.
        /// </summary>
        public bool AuthorizedToMakeMedicalDecisions
        {
            get { return GetColumnValue<bool>("AuthorizedToMakeMedicalDecisions"); }
        }

        /// <summary>
        /// What of the person's records the contact may be told.
        /// </summary>
        public AllowHIPAAReleases AllowHIPAARelease
        {
            get { return GetColumnValue<AllowHIPAAReleases>("AllowHIPAARelease"); }
        }

        /// <summary>
        /// The record kinds of an Inclusive or Exclusive release, as XML (elements with a Name attribute), with a note as text.
        /// </summary>
        public string HIPAARelease
        {
            get { return GetColumnValue<string>("HIPAARelease"); }
        }

        /// <summary>
        /// What of the person's records a contact may be told.
        /// </summary>
        public enum AllowHIPAAReleases
        {
            /// <summary>Not asked.</summary>
            None = 0,

            /// <summary>All records.</summary>
            All = 1,

            /// <summary>No records.</summary>
            None2 = 2,

            /// <summary>Only the record kinds listed.</summary>
            Inclusive = 3,

            /// <summary>All but the record kinds listed.</summary>
            Exclusive = 4
        }
    }
}
