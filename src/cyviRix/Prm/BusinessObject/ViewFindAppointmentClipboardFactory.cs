using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="ViewFindAppointmentClipboard"/> objects.
    /// </summary>
    public class ViewFindAppointmentClipboardFactory : ObjectFactory<ViewFindAppointmentClipboard>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ViewFindAppointmentClipboardFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
