using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="RelPatientProgram"/> objects.
    /// </summary>
    public class RelPatientProgramFactory : ObjectFactory<RelPatientProgram>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public RelPatientProgramFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
