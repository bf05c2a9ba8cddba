using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelHospitalRoundProvider"/> objects.
    /// </summary>
    public class RelHospitalRoundProviderFactory : ObjectFactory<RelHospitalRoundProvider>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelHospitalRoundProviderFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
