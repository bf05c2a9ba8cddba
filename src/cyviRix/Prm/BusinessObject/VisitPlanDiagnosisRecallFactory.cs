using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="VisitPlanDiagnosisRecall"/> objects.
    /// </summary>
    public class VisitPlanDiagnosisRecallFactory : ObjectFactory<VisitPlanDiagnosisRecall>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public VisitPlanDiagnosisRecallFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
