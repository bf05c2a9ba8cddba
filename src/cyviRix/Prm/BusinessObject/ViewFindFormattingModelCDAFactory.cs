using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindFormattingModelCDA"/> objects.
    /// </summary>
    public class ViewFindFormattingModelCDAFactory : ObjectFactory<ViewFindFormattingModelCDA>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindFormattingModelCDAFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
