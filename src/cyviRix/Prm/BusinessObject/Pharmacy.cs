using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy.
    /// </summary>
    public class Pharmacy : EntityObject
    {
        /// <summary>
        /// The pharmacy's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The street line of its address.
        /// </summary>
        public string Address1
        {
            get { return GetColumnValue<string>("Address1"); }
        }

        /// <summary>
        /// The second street line of its address.
        /// </summary>
        public string Address2
        {
            get { return GetColumnValue<string>("Address2"); }
        }

        /// <summary>
        /// The city of its address.
        /// </summary>
        public string City
        {
            get { return GetColumnValue<string>("City"); }
        }

        /// <summary>
        /// The state of its address.
        /// </summary>
        public string State
        {
            get { return GetColumnValue<string>("State"); }
        }

        /// <summary>
        /// The zip code of its address.
        /// </summary>
        public string Zip
        {
            get { return GetColumnValue<string>("Zip"); }
        }

        /// <summary>
        /// Its address; null when none is on file.
        /// </summary>
        public Address Address
        {
            get { return IsDBNullValue("Address1") ? null : new Address(Address1, Address2, City, State, Zip); }
        }

        /// <summary>
        /// The number of its main phone.
        /// </summary>
        public string Phone1Number
        {
            get { return GetColumnValue<string>("Phone1Number"); }
        }

        /// <summary>
        /// Its main phone.
        /// </summary>
        public Phone Phone1
        {
            get { return new Phone(Phone1Number, "Phone", false); }
        }
    }
}
