using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PaymentEntry
{
    /// <summary>Deposit (payment) entry: prints the visit receipt.</summary>
    public static class ControlDepositARP
    {
        /// <summary>Prints the receipt of the appointment's visit, from the saved data.</summary>
        public static void PrintVisitReceipt(object owner, Guid appointmentUid)
        {
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                Appointment appointment = new AppointmentFactory(objectContext).FindObject(appointmentUid);
                Printing.PrintSink.Print("Patient Visit Receipt", PatientVisitReceipt.Generate(appointment));
            }
        }
    }
}
