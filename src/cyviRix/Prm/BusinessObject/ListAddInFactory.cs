using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListAddIn"/> objects.
    /// </summary>
    public class ListAddInFactory : ObjectFactory<ListAddIn>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListAddInFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
