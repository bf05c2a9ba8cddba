using System.Collections.Generic;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects.NCPDP.Script
{
    /// <summary>
    /// Code tables of NCPDP SCRIPT messages.
    /// </summary>
    public static class RxMessageCodes
    {
        private static readonly Dictionary<string, string> quantityUnits = new Dictionary<string, string>
        {
            { "C48542", "Tablet" },
            { "C48480", "Capsule" },
            { "C28254", "Milliliter" },
            { "C48155", "Gram" },
            { "C64933", "Each" },
            { "C38046", "Unspecified" },
        };

        /// <summary>
        /// The text of an NCPDP quantity unit of measure code (NCI thesaurus code); "" for an
        /// unknown code.
        /// </summary>
        public static string NCPDP_QuantityUnitOfMeasure_Terminology(string code)
        {
            string text;
            return code != null && quantityUnits.TryGetValue(code, out text) ? text : string.Empty;
        }
    }
}
