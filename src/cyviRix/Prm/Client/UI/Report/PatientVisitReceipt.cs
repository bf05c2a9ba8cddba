/*
 * Builds a plain-text visit receipt from an appointment: the patient and date, one line per
 * superbill detail, then the totals for charges and payments and the account balance.
 * CanGenerateVisitReceipt returns false for a null appointment, while Generate reads the
 * appointment and its context directly, so it needs a non-null appointment.
 */
using System;
using System.Linq;
using System.Text;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.Report
{
    /// <summary>The receipt a patient takes home from a visit: the charges, what was paid and what is owed.</summary>
    public static class PatientVisitReceipt
    {
        /// <summary>True when the appointment has a visit to give a receipt for.</summary>
        public static bool CanGenerateVisitReceipt(Appointment appointment)
        {
            return appointment != null && appointment.VisitAppointment.Count > 0;
        }

        /// <summary>The receipt as text.</summary>
        public static string Generate(Appointment appointment)
        {
            // Patient and account are looked up by uid in the appointment's own context. Either
            // may come back null, and the text then shows an empty name or a zero balance.
            Person patient = appointment.Context.GetObjectFromTable<Person>(appointment.PatientUid);
            Account account = appointment.Context.GetObjectFromTable<Account>(appointment.AccountUid);
            StringBuilder text = new StringBuilder();
            text.AppendLine("Patient Visit Receipt");
            text.AppendLine("Patient: " + (patient == null ? "" : patient.FullName));
            text.AppendLine("Date: " + appointment.StartDateTime.ToShortDateString());
            decimal charges = 0;
            foreach (Superbill superbill in appointment.SuperbillAppointment)
            {
                foreach (SuperbillDetail detail in superbill.SuperbillDetailSuperbill)
                {
                    // Each detail's amount is units times fee, in the current culture's currency
                    // format. For example, 2 units at 40.00 prints 80.00, and the same product is
                    // added to the charges total.
                    text.AppendLine(string.Format("{0} {1} x{2} {3:c}", detail.ProcedureCode, detail.Description, detail.Units, detail.Units * detail.Fee));
                    charges += detail.Units * detail.Fee;
                }
            }
            // Payments are the deposits tied to the appointment, with a null AmountInverse counted
            // as zero.
            decimal paid = appointment.DepositAppointment.Sum(d => d.AmountInverse.GetValueOrDefault());
            text.AppendLine("Charges: " + charges.ToString("c"));
            text.AppendLine("Paid: " + paid.ToString("c"));
            text.AppendLine("Account balance: " + (account == null ? 0 : account.AccountBalanceAll).ToString("c"));
            return text.ToString();
        }
    }
}
