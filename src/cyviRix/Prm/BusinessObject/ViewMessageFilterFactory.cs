using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewMessageFilter"/> objects.
    /// </summary>
    public class ViewMessageFilterFactory : ObjectFactory<ViewMessageFilter>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewMessageFilterFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
