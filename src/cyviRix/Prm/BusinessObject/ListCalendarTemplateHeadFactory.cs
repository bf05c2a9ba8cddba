using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListCalendarTemplateHead"/> objects.
    /// </summary>
    public class ListCalendarTemplateHeadFactory : ObjectFactory<ListCalendarTemplateHead>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListCalendarTemplateHeadFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
