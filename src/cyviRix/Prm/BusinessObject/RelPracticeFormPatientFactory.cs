using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelPracticeFormPatient"/> objects.
    /// </summary>
    public class RelPracticeFormPatientFactory : ObjectFactory<RelPracticeFormPatient>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelPracticeFormPatientFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
