using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListAppointmentStatus"/> objects.
    /// </summary>
    public class ListAppointmentStatusFactory : ObjectFactory<ListAppointmentStatus>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListAppointmentStatusFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
