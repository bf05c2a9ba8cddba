using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Visit"/> objects.
    /// </summary>
    public class VisitFactory : ObjectFactory<Visit>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public VisitFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
