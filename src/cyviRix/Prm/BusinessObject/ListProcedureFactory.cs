using System;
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

        /// <summary>
        /// The procedure whose uid <paramref name="uid"/> gives as text; null when there is none.
        /// </summary>
        public ListProcedure FindObject(string uid)
        {
            return FindObject(new Guid(uid));
        }
    }
}
