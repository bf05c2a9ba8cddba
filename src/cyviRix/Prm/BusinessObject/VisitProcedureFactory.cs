using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="VisitProcedure"/> objects.
    /// </summary>
    public class VisitProcedureFactory : ObjectFactory<VisitProcedure>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public VisitProcedureFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
