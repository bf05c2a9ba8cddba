using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy.
    /// </summary>
    public class ListPharmacy : EntityObject
    {
        /// <summary>
        /// The pharmacy's uid.
        /// </summary>
        public Guid PharmacyUid
        {
            get { return GetColumnValue<Guid>("PharmacyUid"); }
        }

        /// <summary>
        /// The pharmacy's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The street line.
        /// </summary>
        public string Address1
        {
            get { return GetColumnValue<string>("Address1"); }
            set { SetColumnValue("Address1", value); }
        }

        /// <summary>
        /// The second line.
        /// </summary>
        public string Address2
        {
            get { return GetColumnValue<string>("Address2"); }
            set { SetColumnValue("Address2", value); }
        }

        /// <summary>
        /// The city.
        /// </summary>
        public string City
        {
            get { return GetColumnValue<string>("City"); }
            set { SetColumnValue("City", value); }
        }

        /// <summary>
        /// The state.
        /// </summary>
        public string State
        {
            get { return GetColumnValue<string>("State"); }
            set { SetColumnValue("State", value); }
        }

        /// <summary>
        /// The ZIP code.
        /// </summary>
        public string Zip
        {
            get { return GetColumnValue<string>("Zip"); }
            set { SetColumnValue("Zip", value); }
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
        /// The fax or third phone.
        /// </summary>
        public string Phone3Number
        {
            get { return GetColumnValue<string>("Phone3Number"); }
            set { SetColumnValue("Phone3Number", value); }
        }

        /// <summary>
        /// The pharmacy's address; null when none is set.
        /// </summary>
        public Address Address
        {
            get { return IsDBNullValue("Address1") ? null : new Address(Address1, Address2, City, State, Zip); }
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
        /// The fax or third phone.
        /// </summary>
        public Phone Phone3
        {
            get { return new Phone(Phone3Number, "Fax", false); }
        }
    }
}
