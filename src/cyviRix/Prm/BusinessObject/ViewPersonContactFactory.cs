using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewPersonContact"/> objects.
    /// </summary>
    public class ViewPersonContactFactory : ObjectFactory<ViewPersonContact>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewPersonContactFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
