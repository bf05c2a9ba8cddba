using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindTable"/> objects.
    /// </summary>
    public class ViewFindTableFactory : ObjectFactory<ViewFindTable>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindTableFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
