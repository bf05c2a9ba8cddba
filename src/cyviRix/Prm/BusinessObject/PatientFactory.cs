using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Patient"/> objects.
    /// </summary>
    public class PatientFactory : ObjectFactory<Patient>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PatientFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
