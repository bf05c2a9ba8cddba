/*
 * Links a user to chosen plan print options; every member is read-only and looked up from this
 * row's columns.
 */
using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The plan print options a user chose.
    /// </summary>
    public class RelRPNOptionsUserPRM : EntityObject
    {
        public Guid UserPrmUid
        {
            get { return GetColumnValue<Guid>("UserPrmUid"); }
        }

        public ListRPNOptions RPNOptions
        {
            // Looked up through the same RPNOptionsUid column that the property below returns.
            get { return GetRelatedObject<ListRPNOptions>("RPNOptionsUid"); }
        }

        public Guid RPNOptionsUid
        {
            get { return GetColumnValue<Guid>("RPNOptionsUid"); }
        }
    }
}
