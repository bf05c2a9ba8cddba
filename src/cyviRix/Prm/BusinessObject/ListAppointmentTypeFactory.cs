using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ListAppointmentType"/> objects.
    /// </summary>
    public class ListAppointmentTypeFactory : ObjectFactory<ListAppointmentType>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ListAppointmentTypeFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
