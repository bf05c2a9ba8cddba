using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Corporation"/> objects.
    /// </summary>
    public class CorporationFactory : ObjectFactory<Corporation>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public CorporationFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
