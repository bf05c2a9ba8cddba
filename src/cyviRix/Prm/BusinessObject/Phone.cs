namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A phone as a business object holds it in its own columns (a person's phones 1 to 4): a value
    /// read from those columns.
    /// </summary>
    public class Phone
    {
        public Phone(string phoneNumber, string phoneType, bool smsEnabled)
        {
            PhoneNumber = phoneNumber ?? "";
            PhoneType = phoneType ?? "";
            SmsEnabled = smsEnabled;
        }

        public string PhoneNumber { get; private set; }

        /// <summary>The kind of phone (home, work, cell).</summary>
        public string PhoneType { get; private set; }

        /// <summary>True when the number takes text messages.</summary>
        public bool SmsEnabled { get; private set; }

        /// <summary>True when there is a number.</summary>
        public bool IsComplete
        {
            get { return PhoneNumber.Length > 0; }
        }

        /// <summary>"555-0100 (Home)".</summary>
        public string PhoneAndType
        {
            get { return PhoneType.Length == 0 ? PhoneNumber : PhoneNumber + " (" + PhoneType + ")"; }
        }
    }
}
