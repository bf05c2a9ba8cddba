using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person's patient-portal account.
    /// </summary>
    [EntityTable("PersonWeb", PrimaryKey = "PersonUid")]
    public class PersonWeb : EntityObject
    {
        /// <summary>
        /// True when the patient may use the portal.
        /// </summary>
        public bool PatientWebAccess
        {
            get { return GetColumnValue<bool>("PatientWebAccess"); }
        }
    }
}
