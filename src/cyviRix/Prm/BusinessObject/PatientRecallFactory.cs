using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PatientRecall"/> objects.
    /// </summary>
    public class PatientRecallFactory : ObjectFactory<PatientRecall>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PatientRecallFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
