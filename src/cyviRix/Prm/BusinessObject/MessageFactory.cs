using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Message"/> objects.
    /// </summary>
    public class MessageFactory : ObjectFactory<Message>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public MessageFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
