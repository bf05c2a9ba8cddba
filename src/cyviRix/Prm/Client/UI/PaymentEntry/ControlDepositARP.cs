using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PaymentEntry
{
    /// <summary>
    /// A deposit (a batch of payments) opened for work on its payments.
    /// </summary>
    public class ControlDepositARP : PrmDOUserControl
    {
        private readonly Label labelDeposit = new Label { Name = "labelDeposit", Dock = DockStyle.Top, AutoSize = true };

        /// <summary>
        /// The control showing the deposit <paramref name="depositUid"/>.
        /// </summary>
        public ControlDepositARP(Guid depositUid)
        {
            Controls.Add(labelDeposit);
            Deposit = ObjectContext.GetObjectFromTable<Deposit>(depositUid);
            labelDeposit.Text = Deposit.Description + " (" + Deposit.DepositDate.ToShortDateString() + ")";
        }

        /// <summary>The deposit shown.</summary>
        public Deposit Deposit { get; private set; }

        /// <summary>
        /// Opens the deposit <paramref name="depositUid"/> in a dialog owned by
        /// <paramref name="parentForm"/>; <paramref name="modal"/> waits until it is closed.
        /// </summary>
        public static void ModifyDeposit(PrmDOForm parentForm, Guid depositUid, bool modal)
        {
            ControlDepositARP control = new ControlDepositARP(depositUid);
            FormEdit form = new FormEdit("Deposit " + control.Deposit.Description, depositUid, control);
            if (modal)
            {
                using (form)
                {
                    form.ShowDialog(parentForm);
                }
            }
            else
            {
                form.Show(parentForm);
            }
        }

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
