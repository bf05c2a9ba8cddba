using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Appointment"/> objects.
    /// </summary>
    public class AppointmentFactory : ObjectFactory<Appointment>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public AppointmentFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
