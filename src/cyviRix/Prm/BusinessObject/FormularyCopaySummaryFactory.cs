using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="FormularyCopaySummary"/> objects.
    /// </summary>
    public class FormularyCopaySummaryFactory : ObjectFactory<FormularyCopaySummary>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public FormularyCopaySummaryFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
