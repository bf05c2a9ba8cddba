using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListPharmacy"/> objects.
    /// </summary>
    public class ListPharmacyFactory : ObjectFactory<ListPharmacy>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListPharmacyFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
