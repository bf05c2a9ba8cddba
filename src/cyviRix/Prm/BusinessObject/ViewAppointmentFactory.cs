using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewAppointment"/> objects.
    /// </summary>
    public class ViewAppointmentFactory : ObjectFactory<ViewAppointment>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewAppointmentFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
