using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListeRxStatus"/> objects.
    /// </summary>
    public class ListeRxStatusFactory : ObjectFactory<ListeRxStatus>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListeRxStatusFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
