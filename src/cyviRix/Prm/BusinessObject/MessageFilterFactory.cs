using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="MessageFilter"/> objects.
    /// </summary>
    public class MessageFilterFactory : ObjectFactory<MessageFilter>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public MessageFilterFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
