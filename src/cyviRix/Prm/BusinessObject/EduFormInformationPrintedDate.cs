using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// When an education form was last printed for the patient of a visit (a row of the fetch
    /// LoadEduFormInformationPrintedDate).
    /// </summary>
    [EntityTable("EduFormInformationPrintedDate", PrimaryKey = "EduFormUid")]
    public class EduFormInformationPrintedDate : EntityObject
    {
        public DateTime? LastPrintedDate
        {
            get { return GetColumnValue<DateTime?>("LastPrintedDate"); }
        }
    }
}
