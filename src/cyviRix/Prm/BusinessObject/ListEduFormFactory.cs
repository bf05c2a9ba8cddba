using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListEduForm"/> objects.
    /// </summary>
    public class ListEduFormFactory : ObjectFactory<ListEduForm>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListEduFormFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
