using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider of the practice.
    /// </summary>
    public class Provider : EntityObject
    {
        /// <summary>
        /// True when the provider no longer works for the practice.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
        }
    }
}
