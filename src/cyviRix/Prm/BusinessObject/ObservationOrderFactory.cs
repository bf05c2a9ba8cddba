using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ObservationOrder"/> objects.
    /// </summary>
    public class ObservationOrderFactory : ObjectFactory<ObservationOrder>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ObservationOrderFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
