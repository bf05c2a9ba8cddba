using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PatienteRxEligibility"/> objects.
    /// </summary>
    public class PatienteRxEligibilityFactory : ObjectFactory<PatienteRxEligibility>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PatienteRxEligibilityFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
