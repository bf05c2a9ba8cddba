using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindDispensable"/> objects.
    /// </summary>
    public class ViewFindDispensableFactory : ObjectFactory<ViewFindDispensable>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindDispensableFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
