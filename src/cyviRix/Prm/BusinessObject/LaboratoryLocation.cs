using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A place where a laboratory performs tests.
    /// </summary>
    public class LaboratoryLocation : EntityObject
    {
        /// <summary>
        /// The location's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
