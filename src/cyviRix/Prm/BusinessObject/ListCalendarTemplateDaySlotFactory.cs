using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListCalendarTemplateDaySlot"/> objects.
    /// </summary>
    public class ListCalendarTemplateDaySlotFactory : ObjectFactory<ListCalendarTemplateDaySlot>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListCalendarTemplateDaySlotFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
