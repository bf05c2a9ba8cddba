using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListNegationReason"/> objects.
    /// </summary>
    public class ListNegationReasonFactory : ObjectFactory<ListNegationReason>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListNegationReasonFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
