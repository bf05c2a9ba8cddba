using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewOrderResultStatusHistory"/> objects.
    /// </summary>
    public class ViewOrderResultStatusHistoryFactory : ObjectFactory<ViewOrderResultStatusHistory>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewOrderResultStatusHistoryFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
