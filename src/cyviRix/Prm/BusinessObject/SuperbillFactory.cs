using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Superbill"/> objects.
    /// </summary>
    public class SuperbillFactory : ObjectFactory<Superbill>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public SuperbillFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
