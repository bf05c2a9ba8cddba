using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A First Databank drug class.
    /// </summary>
    public class ViewFindDrugClass : EntityObject
    {
        /// <summary>
        /// The class id.
        /// </summary>
        public int ClassID
        {
            get { return GetColumnValue<int>("ClassID"); }
        }

        /// <summary>
        /// The class name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
