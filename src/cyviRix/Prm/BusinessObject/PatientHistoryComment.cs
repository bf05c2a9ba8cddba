using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A comment on a patient's history. Its fields are read by name with GetProperty, so the
    /// class declares none; the columns come with the rows.
    /// </summary>
    public class PatientHistoryComment : EntityObject
    {
    }
}
