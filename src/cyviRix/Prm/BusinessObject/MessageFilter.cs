using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A message centre: a named selection of messages a user keeps on the desktop.
    /// </summary>
    public class MessageFilter : EntityObject
    {
        /// <summary>
        /// The message centre.
        /// </summary>
        public Guid MessageFilterUid
        {
            get { return GetColumnValue<Guid>("MessageFilterUid"); }
        }

        /// <summary>
        /// The user the message centre belongs to.
        /// </summary>
        public Guid UserUid
        {
            get { return GetColumnValue<Guid>("UserUid"); }
        }

        /// <summary>
        /// The name of the message centre.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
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
