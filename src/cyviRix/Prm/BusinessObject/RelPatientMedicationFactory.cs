using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelPatientMedication"/> objects.
    /// </summary>
    public class RelPatientMedicationFactory : ObjectFactory<RelPatientMedication>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelPatientMedicationFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
