using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A phone number.
    /// </summary>
    public class Phone : EntityObject
    {
        public string PhoneNumber
        {
            get { return GetColumnValue<string>("PhoneNumber"); }
        }
    }
}
