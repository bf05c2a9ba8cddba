using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindFills"/> objects.
    /// </summary>
    public class ViewFindFillsFactory : ObjectFactory<ViewFindFills>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindFillsFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
