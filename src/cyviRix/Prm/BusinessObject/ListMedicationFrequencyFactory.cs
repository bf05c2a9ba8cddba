using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListMedicationFrequency"/> objects.
    /// </summary>
    public class ListMedicationFrequencyFactory : ObjectFactory<ListMedicationFrequency>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListMedicationFrequencyFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
