using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindDrugClass"/> objects.
    /// </summary>
    public class ViewFindDrugClassFactory : ObjectFactory<ViewFindDrugClass>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindDrugClassFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
