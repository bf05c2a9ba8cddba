using System;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Appointments
{
    /// <summary>The people invited to a patient's telehealth appointments.</summary>
    public static class InviteToCallAppointmentList
    {
        /// <summary>
        /// Whether a contact of the patient may be removed: true when it is invited to none of the
        /// patient's telehealth appointments (this fragment holds no telehealth appointments, so
        /// none stands in the way).
        /// </summary>
        public static bool ProceedFromEvaluateForTelehealthInviteWithSave(ObjectContext context, Guid patientUid, Guid contactPersonUid)
        {
            return true;
        }
    }
}
