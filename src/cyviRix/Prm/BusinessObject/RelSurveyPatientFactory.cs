using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelSurveyPatient"/> objects.
    /// </summary>
    public class RelSurveyPatientFactory : ObjectFactory<RelSurveyPatient>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelSurveyPatientFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
