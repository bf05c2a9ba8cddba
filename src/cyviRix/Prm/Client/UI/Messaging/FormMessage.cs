using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// A message; one sent about a visit carries the visit's note.
    /// </summary>
    public class FormMessage : PrmDOForm
    {
        /// <summary>The note of the visit the message is about, or null.</summary>
        public IVisitNote VisitNote { get; set; }
    }
}
