using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A message centre: a user's saved filter over <see cref="ViewMessageFilter"/>.
    /// </summary>
    public class MessageFilter : EntityObject
    {
        /// <summary>
        /// The user the message centre belongs to.
        /// </summary>
        public Guid UserUid
        {
            get { return GetColumnValue<Guid>("UserUid"); }
        }

        /// <summary>
        /// The qualifier that selects its messages from ViewMessageFilter; {0} stands for the user.
        /// </summary>
        public string Criteria
        {
            get { return GetColumnValue<string>("Criteria"); }
        }
    }
}
