using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelObservationItemLaboratory"/> objects.
    /// </summary>
    public class RelObservationItemLaboratoryFactory : ObjectFactory<RelObservationItemLaboratory>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelObservationItemLaboratoryFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
