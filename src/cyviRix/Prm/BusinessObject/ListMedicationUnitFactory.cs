using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListMedicationUnit"/> objects.
    /// </summary>
    public class ListMedicationUnitFactory : ObjectFactory<ListMedicationUnit>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListMedicationUnitFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
