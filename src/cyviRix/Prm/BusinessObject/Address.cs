namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A postal address as a business object holds it in its own columns (a person's main
    /// address, a pharmacy's address): a value read from those columns.
    /// </summary>
    public class Address
    {
        public Address(string address1, string address2, string city, string state, string zip)
        {
            Address1 = address1 ?? "";
            Address2 = address2 ?? "";
            City = city ?? "";
            State = state ?? "";
            Zip = zip ?? "";
        }

        /// <summary>The street line.</summary>
        public string Address1 { get; private set; }

        /// <summary>The second line.</summary>
        public string Address2 { get; private set; }

        public string City { get; private set; }

        public string State { get; private set; }

        public string Zip { get; private set; }

        /// <summary>True when the street, city, state and ZIP code are all given.</summary>
        public bool IsComplete
        {
            get { return Address1.Length > 0 && City.Length > 0 && State.Length > 0 && Zip.Length > 0; }
        }

        /// <summary>The street lines, on one line.</summary>
        public string AddressString
        {
            get { return Address2.Length == 0 ? Address1 : Address1 + " " + Address2; }
        }

        /// <summary>"City, ST 12345".</summary>
        public string CityStateZipString
        {
            get { return (City + ", " + State + " " + Zip).Trim(' ', ','); }
        }

        /// <summary>The address on one line.</summary>
        public string FullAddress
        {
            get { return (AddressString + ", " + CityStateZipString).Trim(' ', ','); }
        }

        /// <summary>The address on its lines (separated by "\n").</summary>
        public override string ToString()
        {
            return (Address2.Length == 0 ? Address1 : Address1 + "\n" + Address2) + "\n" + CityStateZipString;
        }
    }
}
