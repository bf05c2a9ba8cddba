using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Saved options for printing a patient's plan.
    /// </summary>
    public class ListRPNOptions : EntityObject
    {
        /// <summary>
        /// The options as XML.
        /// </summary>
        public string Settings
        {
            get { return GetColumnValue<string>("Settings"); }
        }
    }
}
