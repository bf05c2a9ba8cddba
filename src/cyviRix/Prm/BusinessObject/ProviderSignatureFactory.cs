using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds and creates <see cref="ProviderSignature"/> objects.
    /// </summary>
    public class ProviderSignatureFactory : ObjectFactory<ProviderSignature>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ProviderSignatureFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
