using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListProcedure"/> objects.
    /// </summary>
    public class ListProcedureFactory : ObjectFactory<ListProcedure>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListProcedureFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
