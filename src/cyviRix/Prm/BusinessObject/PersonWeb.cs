using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person's patient-portal account.
    /// </summary>
    [EntityTable("PersonWeb", PrimaryKey = "PersonUid")]
    public class PersonWeb : EntityObject
    {
        /// <summary>
        /// True when the person may use the portal.
        /// </summary>
        public bool PatientWebAccess
        {
            get { return GetColumnValue<bool>("PatientWebAccess"); }
            set { SetColumnValue("PatientWebAccess", value); }
        }

        /// <summary>
        /// The person (the key is the person's uid).
        /// </summary>
        public Guid PersonWebUid
        {
            get { return GetColumnValue<Guid>("PersonWebUid"); }
        }

        /// <summary>
        /// True when the person must set up the access again.
        /// </summary>
        public bool RequireNew
        {
            get { return GetColumnValue<bool>("RequireNew"); }
            set { SetColumnValue("RequireNew", value); }
        }
    }
}
