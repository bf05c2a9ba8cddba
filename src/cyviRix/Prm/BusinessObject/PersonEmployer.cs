using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person's employment.
    /// </summary>
    public class PersonEmployer : EntityObject
    {
        /// <summary>
        /// The employment's uid.
        /// </summary>
        public Guid PersonEmployerUid
        {
            get { return GetColumnValue<Guid>("PersonEmployerUid"); }
        }

        /// <summary>
        /// The employed person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
            set { SetColumnValue("PersonUid", value); }
        }

        /// <summary>
        /// The employing company.
        /// </summary>
        public Guid EmployerUid
        {
            get { return GetColumnValue<Guid>("EmployerUid"); }
            set { SetColumnValue("EmployerUid", value); }
        }

        /// <summary>
        /// The employing company.
        /// </summary>
        public Corporation Corporation
        {
            get { return GetRelatedObject<Corporation>("EmployerUid"); }
        }

        /// <summary>
        /// The person's occupation.
        /// </summary>
        public string Occupation
        {
            get { return GetColumnValue<string>("Occupation"); }
            set { SetColumnValue("Occupation", value); }
        }
    }
}
