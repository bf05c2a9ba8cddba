using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RawAttachment"/> objects (by their attachment uid).
    /// </summary>
    public class RawAttachmentFactory : ObjectFactory<RawAttachment>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RawAttachmentFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
