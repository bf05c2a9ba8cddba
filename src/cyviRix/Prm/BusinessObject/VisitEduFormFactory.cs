using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="VisitEduForm"/> objects.
    /// </summary>
    public class VisitEduFormFactory : ObjectFactory<VisitEduForm>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public VisitEduFormFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
