using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A type of message (call, task, referral, authorization, ...). The table is keyed by
    /// MessageTypeUid.
    /// </summary>
    public class ListMessageType : EntityObject
    {
        /// <summary>
        /// The implementation that renders messages of this type.
        /// </summary>
        public IMessageImplementationFactory ImplementationFactory
        {
            get { return new MessageImplementationFactory(); }
        }
    }
}
