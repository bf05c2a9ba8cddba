using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListDesktopControl"/> objects.
    /// </summary>
    public class ListDesktopControlFactory : ObjectFactory<ListDesktopControl>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListDesktopControlFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
