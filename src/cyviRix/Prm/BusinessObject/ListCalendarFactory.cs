using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListCalendar"/> objects.
    /// </summary>
    public class ListCalendarFactory : ObjectFactory<ListCalendar>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListCalendarFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
