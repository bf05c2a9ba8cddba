/*
 * Reads a specialty row's Name column through the inherited column lookup, with no setter.
 */
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A medical specialty.
    /// </summary>
    public class ListSpecialty : EntityObject
    {
        /// <summary>
        /// Read-only here; this class offers no way to change the name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
