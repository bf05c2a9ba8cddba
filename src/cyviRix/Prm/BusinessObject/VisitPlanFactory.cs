using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="VisitPlan"/> objects.
    /// </summary>
    public class VisitPlanFactory : ObjectFactory<VisitPlan>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public VisitPlanFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
