using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An eRx transmission status.
    /// </summary>
    public class ListeRxStatus : EntityObject
    {
        /// <summary>
        /// The status.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
