using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>A row of UserGroupMember: a person's membership of a user group.</summary>
    public class UserGroupMember : EntityObject
    {
        public Guid UserGroupUid
        {
            get { return GetColumnValue<Guid>("UserGroupUid"); }
        }

        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }
    }
}
