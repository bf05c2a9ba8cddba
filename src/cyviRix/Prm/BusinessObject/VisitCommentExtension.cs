using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Extra comment fields of a visit, each an XML history of note versions. Its fields are read
    /// by name with GetProperty, so the class declares none; the columns come with the rows.
    /// </summary>
    public class VisitCommentExtension : EntityObject
    {
    }
}
