using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListCalendarTemplateDay"/> objects.
    /// </summary>
    public class ListCalendarTemplateDayFactory : ObjectFactory<ListCalendarTemplateDay>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListCalendarTemplateDayFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
