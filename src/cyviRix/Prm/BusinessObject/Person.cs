using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person: patient, provider, contact.
    /// </summary>
    public class Person : EntityObject
    {
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }

        public DateTime? Birthdate
        {
            get { return GetColumnValue<DateTime?>("Birthdate"); }
        }
    }
}
