using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider or medical services provider as the find lists show it.
    /// </summary>
    [EntityTable("ViewFindProviderAndMedicalServicesProvider", PrimaryKey = "ProviderUid")]
    public class ViewFindProviderAndMedicalServicesProvider : EntityObject
    {
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// "Provider" or "Medical Services Provider".
        /// </summary>
        public string ProviderType
        {
            get { return GetColumnValue<string>("ProviderType"); }
        }
    }
}
