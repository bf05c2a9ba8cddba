using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A company: an employer, an insurer, a practice.
    /// </summary>
    public class Corporation : EntityObject
    {
        /// <summary>
        /// The company's uid.
        /// </summary>
        public Guid CorporationUid
        {
            get { return GetColumnValue<Guid>("CorporationUid"); }
        }

        /// <summary>
        /// The company's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The person to contact first.
        /// </summary>
        public string PrimaryContact
        {
            get { return GetColumnValue<string>("PrimaryContact"); }
            set { SetColumnValue("PrimaryContact", value); }
        }

        /// <summary>
        /// The person to contact next.
        /// </summary>
        public string SecondaryContact
        {
            get { return GetColumnValue<string>("SecondaryContact"); }
            set { SetColumnValue("SecondaryContact", value); }
        }

        /// <summary>
        /// The first phone.
        /// </summary>
        public string Phone1Number
        {
            get { return GetColumnValue<string>("Phone1Number"); }
            set { SetColumnValue("Phone1Number", value); }
        }

        /// <summary>
        /// The second phone.
        /// </summary>
        public string Phone2Number
        {
            get { return GetColumnValue<string>("Phone2Number"); }
            set { SetColumnValue("Phone2Number", value); }
        }

        /// <summary>
        /// The third phone.
        /// </summary>
        public string Phone3Number
        {
            get { return GetColumnValue<string>("Phone3Number"); }
            set { SetColumnValue("Phone3Number", value); }
        }

        /// <summary>
        /// The fourth phone.
        /// </summary>
        public string Phone4Number
        {
            get { return GetColumnValue<string>("Phone4Number"); }
            set { SetColumnValue("Phone4Number", value); }
        }

        /// <summary>
        /// The first phone.
        /// </summary>
        public Phone Phone1
        {
            get { return new Phone(Phone1Number, "Phone", false); }
        }

        /// <summary>
        /// The second phone.
        /// </summary>
        public Phone Phone2
        {
            get { return new Phone(Phone2Number, "Phone", false); }
        }

        /// <summary>
        /// The third phone.
        /// </summary>
        public Phone Phone3
        {
            get { return new Phone(Phone3Number, "Phone", false); }
        }

        /// <summary>
        /// The fourth phone.
        /// </summary>
        public Phone Phone4
        {
            get { return new Phone(Phone4Number, "Phone", false); }
        }
    }
}
