using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="MessageNote"/> objects.
    /// </summary>
    public class MessageNoteFactory : ObjectFactory<MessageNote>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public MessageNoteFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
