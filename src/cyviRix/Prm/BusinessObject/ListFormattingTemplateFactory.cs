using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListFormattingTemplate"/> objects.
    /// </summary>
    public class ListFormattingTemplateFactory : ObjectFactory<ListFormattingTemplate>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListFormattingTemplateFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
