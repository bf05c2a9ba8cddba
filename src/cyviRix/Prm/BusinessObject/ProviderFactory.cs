using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Provider"/> objects.
    /// </summary>
    public class ProviderFactory : ObjectFactory<Provider>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ProviderFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
