using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelRPNOptionsUserPRM"/> objects.
    /// </summary>
    public class RelRPNOptionsUserPRMFactory : ObjectFactory<RelRPNOptionsUserPRM>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelRPNOptionsUserPRMFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
