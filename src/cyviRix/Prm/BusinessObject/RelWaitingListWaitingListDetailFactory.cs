using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelWaitingListWaitingListDetail"/> objects.
    /// </summary>
    public class RelWaitingListWaitingListDetailFactory : ObjectFactory<RelWaitingListWaitingListDetail>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelWaitingListWaitingListDetailFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
