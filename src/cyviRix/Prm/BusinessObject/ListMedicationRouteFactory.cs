using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListMedicationRoute"/> objects.
    /// </summary>
    public class ListMedicationRouteFactory : ObjectFactory<ListMedicationRoute>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListMedicationRouteFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
