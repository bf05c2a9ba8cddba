using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PracticeSettings"/> objects.
    /// </summary>
    public class PracticeSettingsFactory : ObjectFactory<PracticeSettings>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PracticeSettingsFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
