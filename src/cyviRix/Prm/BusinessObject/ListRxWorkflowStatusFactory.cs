using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListRxWorkflowStatus"/> objects.
    /// </summary>
    public class ListRxWorkflowStatusFactory : ObjectFactory<ListRxWorkflowStatus>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListRxWorkflowStatusFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
