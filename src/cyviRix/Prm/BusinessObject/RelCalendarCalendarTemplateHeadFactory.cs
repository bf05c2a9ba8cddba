using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelCalendarCalendarTemplateHead"/> objects.
    /// </summary>
    public class RelCalendarCalendarTemplateHeadFactory : ObjectFactory<RelCalendarCalendarTemplateHead>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelCalendarCalendarTemplateHeadFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
