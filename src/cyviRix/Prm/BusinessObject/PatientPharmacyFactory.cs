using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PatientPharmacy"/> objects.
    /// </summary>
    public class PatientPharmacyFactory : ObjectFactory<PatientPharmacy>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PatientPharmacyFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
