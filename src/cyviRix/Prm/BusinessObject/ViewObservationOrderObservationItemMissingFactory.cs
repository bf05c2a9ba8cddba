using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewObservationOrderObservationItemMissing"/> objects.
    /// </summary>
    public class ViewObservationOrderObservationItemMissingFactory : ObjectFactory<ViewObservationOrderObservationItemMissing>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewObservationOrderObservationItemMissingFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
