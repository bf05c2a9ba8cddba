/*
 * Builds an appointment's patient-balance estimate from its superbills. Each superbill detail
 * becomes a Charge element and adds units times fee to the total. The patient owes the primary
 * insurance copay capped at that total, or the whole total when there is no copay, less the
 * appointment's deposits, and never below zero. The XML and the balance are built in one pass, so
 * GetXml and EstimatedPatientBalance report the same figures.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.NonEntityObjects.Financials.ChargeEstimates;

namespace cyviRix.Prm.Client.UI.PaymentEntry
{
    /// <summary>
    /// What the patient is expected to owe for an appointment: the superbills' charges, of which
    /// an insured patient pays the primary insurance's copay (at most the charges), less what the
    /// patient paid for the appointment.
    /// </summary>
    public class AppointmentChargeEstimate : IChargeEstimate
    {
        private readonly XElement xml;

        private AppointmentChargeEstimate(XElement xml, decimal estimatedPatientBalance)
        {
            this.xml = xml;
            EstimatedPatientBalance = estimatedPatientBalance;
        }

        public decimal EstimatedPatientBalance { get; private set; }

        public string GetXml()
        {
            return xml.ToString();
        }

        /// <summary>The estimate of the appointment's charges; null when it has no superbill.</summary>
        public static IChargeEstimate GenerateAppointmentChargeEstimate(Appointment appointment)
        {
            // A superbill with no details still gives an estimate, with a total of 0.
            if (appointment.SuperbillAppointment.Count == 0)
            {
                return null;
            }
            XElement charges = new XElement("Charges");
            decimal total = 0;
            foreach (Superbill superbill in appointment.SuperbillAppointment)
            {
                foreach (SuperbillDetail detail in superbill.SuperbillDetailSuperbill)
                {
                    decimal amount = detail.Units * detail.Fee;
                    // Null codes and descriptions become empty strings, because XAttribute throws
                    // on a null value.
                    charges.Add(new XElement("Charge", new XAttribute("Code", detail.ProcedureCode ?? ""), new XAttribute("Description", detail.Description ?? ""),
                        new XAttribute("Units", detail.Units), new XAttribute("Fee", detail.Fee), new XAttribute("Amount", amount)));
                    total += amount;
                }
            }
            // For a total of 150, a copay of 20 gives 20, and a copay of 200 gives 150.
            decimal patientPortion = appointment.PrimaryInsuranceCopay.HasValue ? Math.Min(appointment.PrimaryInsuranceCopay.Value, total) : total;
            // A deposit whose AmountInverse is null counts as 0.
            decimal paid = appointment.DepositAppointment.Sum(d => d.AmountInverse.GetValueOrDefault());
            // Overpayment floors at zero: a portion of 20 with 30 paid gives 0, not -10.
            decimal balance = Math.Max(0, patientPortion - paid);
            XElement xml = new XElement("ChargeEstimate", new XAttribute("AppointmentUid", appointment.AppointmentUid),
                charges,
                new XElement("TotalCharges", total),
                new XElement("PatientPortion", patientPortion),
                new XElement("Paid", paid),
                new XElement("EstimatedPatientBalance", balance));
            return new AppointmentChargeEstimate(xml, balance);
        }
    }
}
