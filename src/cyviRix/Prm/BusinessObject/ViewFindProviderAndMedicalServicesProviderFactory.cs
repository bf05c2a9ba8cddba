using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindProviderAndMedicalServicesProvider"/> objects.
    /// </summary>
    public class ViewFindProviderAndMedicalServicesProviderFactory : ObjectFactory<ViewFindProviderAndMedicalServicesProvider>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindProviderAndMedicalServicesProviderFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
