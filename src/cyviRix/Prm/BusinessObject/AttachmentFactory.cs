using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Attachment"/> objects.
    /// </summary>
    public class AttachmentFactory : ObjectFactory<Attachment>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public AttachmentFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
