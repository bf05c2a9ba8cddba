using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindPatient"/> objects.
    /// </summary>
    public class ViewFindPatientFactory : ObjectFactory<ViewFindPatient>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindPatientFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
