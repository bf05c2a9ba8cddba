using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelCalendarTemplateHeadDaySlotExclude"/> objects.
    /// </summary>
    public class RelCalendarTemplateHeadDaySlotExcludeFactory : ObjectFactory<RelCalendarTemplateHeadDaySlotExclude>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelCalendarTemplateHeadDaySlotExcludeFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
