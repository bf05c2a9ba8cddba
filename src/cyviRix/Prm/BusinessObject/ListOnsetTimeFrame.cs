using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A time frame a problem began in.
    /// </summary>
    public class ListOnsetTimeFrame : EntityObject
    {
        /// <summary>
        /// The time frame as answered.
        /// </summary>
        public string Answer
        {
            get { return GetColumnValue<string>("Answer"); }
        }
    }
}
