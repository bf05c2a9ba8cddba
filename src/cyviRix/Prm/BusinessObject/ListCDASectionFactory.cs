using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListCDASection"/> objects.
    /// </summary>
    public class ListCDASectionFactory : ObjectFactory<ListCDASection>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListCDASectionFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
