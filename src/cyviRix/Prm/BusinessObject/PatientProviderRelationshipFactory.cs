using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PatientProviderRelationship"/> objects.
    /// </summary>
    public class PatientProviderRelationshipFactory : ObjectFactory<PatientProviderRelationship>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PatientProviderRelationshipFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
